<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商项目分析 (IndustryTradeClient.FAManage.Report.MtypeAnalysis.VendorMtypeAnalysisForm / VendorMtypeAnalysisAction; opened by VendorMtypeAnalysisMenu) -->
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
