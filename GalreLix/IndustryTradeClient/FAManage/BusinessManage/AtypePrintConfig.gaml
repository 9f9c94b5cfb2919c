<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.GeneralManage.BusinessManage.AtypePrintConfigForm / AtypePrintConfigAction; opened by its own page) -->
<Form>
  <CheckBox Name="cNext" />
  <CheckBox Name="cNextTotal" />
  <CheckBox Name="cBefore" />
  <CheckBox Name="cBeforeTotal" />
  <NumberEdit Name="eHow" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
