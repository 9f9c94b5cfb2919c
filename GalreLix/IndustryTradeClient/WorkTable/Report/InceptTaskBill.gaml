<?xml version="1.0" encoding="utf-8"?>
<!-- 我分配的任务 (IndustryTradeClient.WorkTable.Report.InceptTaskBillForm / InceptTaskBillAction; opened by InceptTaskBillMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="QueryTaskBill" />
  <CMToolButton Name="AddTaskBill" />
  <CMToolButton Name="EditTaskBill" />
  <CMToolButton Name="DeleteTaskBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
