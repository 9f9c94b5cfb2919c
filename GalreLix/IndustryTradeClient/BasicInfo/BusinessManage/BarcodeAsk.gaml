<?xml version="1.0" encoding="utf-8"?>
<!-- 货号登记窗体 (IndustryTradeClient.BasicInfo.BusinessManage.BarcodeAskForm / BarcodeAskAction; opened by its own page) -->
<Form>
  <NumberEdit Name="num" />
  <Button Name="btnOk" />
  <Button Name="btnClose" />
</Form>
