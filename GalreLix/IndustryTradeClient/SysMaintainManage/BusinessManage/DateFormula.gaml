<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.DateFormulaForm / DateFormulaAction; opened by VchGridConfigAction) -->
<Form>
  <Label Name="label1" />
  <Button Name="btVar1" />
  <Button Name="btVar2" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <MemoEdit Name="eFormula" />
  <Button Name="__button3" />
  <Button Name="__button4" />
  <Button Name="__button5" />
  <Button Name="__button6" />
</Form>
