<?xml version="1.0" encoding="utf-8"?>
<!-- 项目损益表 (IndustryTradeClient.FAManage.Report.MtypeLossProfitForm / MtypeLossProfitAction; opened by MtypeLossProfitMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPre" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" />
</Form>
