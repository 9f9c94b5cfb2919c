<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.ExchangeRateSetForm / ExchangeRateSetAction -->
<Form>
  <Label Name="lblName" />
  <Label Name="lblPeriod" />
  <NumberEdit Name="txtChargeUp" />
  <NumberEdit Name="txtAdjust" />
  <Button Name="btnSave" />
  <Button Name="__button1" />
  <HiddenField Name="hdtypeid" />
</Form>
