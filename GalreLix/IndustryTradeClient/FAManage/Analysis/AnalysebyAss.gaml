<?xml version="1.0" encoding="utf-8"?>
<!-- 资产负债表结构分析 (IndustryTradeClient.FAManage.Analysis.AnalysebyAssForm / AnalysebyAssAction; opened by AnalysebyAssMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnCond" />
  <CMToolButton Name="btnSet" />
  <CMToolButton Name="btnClose" />
  <Label Name="label1" />
  <Label Name="label2" />
  <CMXWGrid Name="grid" />
</Form>
