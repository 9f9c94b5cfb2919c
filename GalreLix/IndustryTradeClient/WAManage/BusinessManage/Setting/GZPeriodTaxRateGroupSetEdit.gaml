<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WAManage.BusinessManage.Setting.GZPeriodTaxRateGroupSetEditForm / GZPeriodTaxRateGroupSetEditAction; opened by its own page) -->
<Form>
  <HiddenField Name="txtRec" />
  <Label Name="lblYear" />
  <Label Name="lblPeriod" />
  <DropDownEdit Name="ddeGroup" />
  <Button Name="btnOK" />
</Form>
