<?xml version="1.0" encoding="utf-8"?>
<!-- 出纳签字 (IndustryTradeClient.FAManage.BusinessManage.CashierForm / CashierAction; opened by CashierMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnWrite" />
  <CMToolButton Name="btnCancelWrite" />
  <CMToolButton Name="btnBatchWrite" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnSummary" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblTitle" />
  <CheckBox Name="chkVchNo" />
  <Label Name="lblQueryDate" />
  <CMXWGrid Name="MainGrid" />
</Form>
