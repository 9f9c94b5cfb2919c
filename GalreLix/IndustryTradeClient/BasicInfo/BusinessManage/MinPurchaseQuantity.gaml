<?xml version="1.0" encoding="utf-8"?>
<!-- 最小订购量 (IndustryTradeClient.BasicInfo.BusinessManage.MinPurchaseQuantityForm / MinPurchaseQuantityAction; opened by MinPurchaseQuantityMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="MainGrid" />
</Form>
