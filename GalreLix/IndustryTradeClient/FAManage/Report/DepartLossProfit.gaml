<?xml version="1.0" encoding="utf-8"?>
<!-- 部门损益表 (IndustryTradeClient.FAManage.Report.DepartLossProfitForm / DepartLossProfitAction; opened by DepartLossProfitMenu) -->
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
