<?xml version="1.0" encoding="utf-8"?>
<!-- 汇率录入 (IndustryTradeClient.BasicInfo.BusinessManage.ExchangeRateSetForm / ExchangeRateSetAction; opened by its own page) -->
<Form>
  <Label Name="lblName" />
  <Label Name="lblPeriod" />
  <NumberEdit Name="txtChargeUp" />
  <NumberEdit Name="txtAdjust" />
  <Button Name="btnSave" />
  <HiddenField Name="hdtypeid" />
</Form>
