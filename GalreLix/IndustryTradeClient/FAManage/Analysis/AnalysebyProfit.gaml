<?xml version="1.0" encoding="utf-8"?>
<!-- 利润表结构分析 (IndustryTradeClient.FAManage.Analysis.AnalysebyProfitForm / AnalysebyProfitAction; opened by AnalysebyProfitMenu) -->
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
