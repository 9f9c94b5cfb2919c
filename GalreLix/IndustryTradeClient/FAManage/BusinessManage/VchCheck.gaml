<?xml version="1.0" encoding="utf-8"?>
<!-- 审核 (IndustryTradeClient.FAManage.BusinessManage.VchCheckForm / VchCheckAction; opened by VchCheckMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnCheck" />
  <CMToolButton Name="btnCancelCheck" />
  <CMToolButton Name="btnBatchCheck" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblTitle" />
  <CMCheckBox Name="chkSortVoucherType" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="MainGrid" />
</Form>
