<?xml version="1.0" encoding="utf-8"?>
<!-- 待完成任务 (IndustryTradeClient.WorkTable.Report.TaskReportForm / TaskReportAction; opened by TaskReportBillMenu, OAGuiderAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="QueryTaskBill" />
  <CMToolButton Name="DoRefresh" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TextEdit Name="NumberQuery" />
  <SpeedButton Name="btnFilter" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
