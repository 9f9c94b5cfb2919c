<?xml version="1.0" encoding="utf-8"?>
<!-- 应付账龄分析 (IndustryTradeClient.CAManage.Report.PayAccYearAnalysisForm / PayAccYearAnalysisAction; opened by PayAccYearAnalysisMenu, QueryConditionHandler; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <HiddenField Name="title" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnCheckAccount" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
