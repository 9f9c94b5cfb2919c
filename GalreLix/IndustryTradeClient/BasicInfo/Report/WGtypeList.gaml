<?xml version="1.0" encoding="utf-8"?>
<!-- 工 作 组 (IndustryTradeClient.BasicInfo.Report.WGtypeListForm / WGtypeListAction; opened by WGtypeListMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClassed" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblClassPath" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
