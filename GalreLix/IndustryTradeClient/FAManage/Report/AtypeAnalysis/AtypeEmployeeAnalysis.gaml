<?xml version="1.0" encoding="utf-8"?>
<!-- 职员科目分析 (IndustryTradeClient.FAManage.Report.AtypeAnalysis.AtypeEmployeeAnalysisForm / AtypeEmployeeAnalysisAction; opened by AtypeEmployeeAnalysisMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lblTitle" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" />
</Form>
