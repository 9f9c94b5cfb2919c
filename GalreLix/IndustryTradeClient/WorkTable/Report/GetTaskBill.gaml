<?xml version="1.0" encoding="utf-8"?>
<!-- 任务单列表 (IndustryTradeClient.WorkTable.Report.GetTaskBillForm / GetTaskBillAction; the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="QueryTaskBill" />
  <CMToolButton Name="DoRefresh" />
  <CMToolButton Name="EditTaskBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TextEdit Name="NumberQuery" />
  <SpeedButton Name="btnFilter" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
