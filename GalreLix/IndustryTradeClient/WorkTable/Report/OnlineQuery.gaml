<?xml version="1.0" encoding="utf-8"?>
<!-- 查看操作员 (IndustryTradeClient.WorkTable.Report.OnlineQueryForm / OnlineQueryAction; opened by OnlineQueryMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="hf" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnSendMsg" />
  <CMToolButton Name="btnBack" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <PopupMenu Name="meCRMCancelGridMenu" />
</Form>
