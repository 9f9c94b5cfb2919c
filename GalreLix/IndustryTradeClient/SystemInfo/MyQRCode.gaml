<?xml version="1.0" encoding="utf-8"?>
<!-- 我的二维码 (IndustryTradeClient.SystemInfo.MyQRCodeForm / MyQRCodeAction; opened by MyQRCodeMenu) -->
<Form>
  <Label Name="lblCode" />
  <Label Name="lblName" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMAdvQRCodeBox Name="qrCode" />
</Form>
