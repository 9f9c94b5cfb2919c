<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.DateIntervalFormulaForm / DateIntervalFormulaAction; opened by VchGridConfigAction) -->
<Form>
  <Label Name="label1" />
  <CheckBox Name="cbFreeDom11" />
  <CheckBox Name="cbFreeDom12" />
  <CheckBox Name="cbFreeDom13" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
</Form>
