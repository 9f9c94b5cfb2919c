<?xml version="1.0" encoding="utf-8"?>
<!-- 项目职员分析 (IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeEmployeeAnalysisForm / MtypeEmployeeAnalysisAction; opened by MtypeEmployeeAnalysisMenu) -->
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
