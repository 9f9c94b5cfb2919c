<?xml version="1.0" encoding="utf-8"?>
<!-- 客户项目分析 (IndustryTradeClient.FAManage.Report.MtypeAnalysis.CustomerMtypeAnalysisForm / CustomerMtypeAnalysisAction; opened by CustomerMtypeAnalysisMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblAtypePath" />
  <Label Name="lblQueryDate" />
  <CMXWGrid Name="grdMain" />
</Form>
