<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商科目分析 (IndustryTradeClient.FAManage.Report.AtypeAnalysis.AtypeVendorAnalysisForm / AtypeVendorAnalysisAction; opened by AtypeVendorAnalysisMenu) -->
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
