<?xml version="1.0" encoding="utf-8"?>
<!-- 工序计划 (IndustryTradeClient.BasicInfo.Report.WorkPlanListForm / WorkPlanListAction; opened by WorkPlanListMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnClassed" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnDisable" />
  <CMToolButton Name="btnEnable" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
