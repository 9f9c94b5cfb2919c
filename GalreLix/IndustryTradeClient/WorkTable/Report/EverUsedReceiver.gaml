<?xml version="1.0" encoding="utf-8"?>
<!-- 常用接收人 (IndustryTradeClient.WorkTable.Report.EverUsedReceiverForm / EverUsedReceiverAction; opened by EverUsedReceiverMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="hf" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnSendMsg" />
  <CMToolButton Name="btnBack" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
