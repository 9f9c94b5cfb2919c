<?xml version="1.0" encoding="utf-8"?>
<!-- 期初账务数据 (IndustryTradeClient.FAManage.BusinessManage.IniBeginDataForm / IniBeginDataAction; opened by IniBeginDataMenu, IniSettleAccountsAction) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnCalBalance" />
  <CMToolButton Name="btnImpStock" />
  <CMToolButton Name="btnImpRP" />
  <CMToolButton Name="btnImpPA" />
  <CMToolButton Name="btnWeiWai" />
  <CMToolButton Name="btnProduct" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lblTitle" />
  <Label Name="lblShow" />
  <CMXWGrid Name="grid" />
</Form>
