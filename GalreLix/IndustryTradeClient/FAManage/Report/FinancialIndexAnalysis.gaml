<?xml version="1.0" encoding="utf-8"?>
<!-- 财务指标分析 (IndustryTradeClient.FAManage.Report.FinancialIndexAnalysisForm / FinancialIndexAnalysisAction; opened by FinancialIndexAnalysisMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnSet" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" />
</Form>
