<?xml version="1.0" encoding="utf-8"?>
<!-- 二维码 (MainFaceClient.SystemInfo.QRCodeViewForm / QRCodeViewAction) -->
<Form>
  <CMQRCodeBox Name="qrcode" />
</Form>
