<?xml version="1.0" encoding="utf-8"?>
<!-- 公式设置Action (IndustryTradeClient.SysMaintainManage.BusinessManage.FormulaForm / FormulaAction; opened by VchGridConfigAction; the service gives ControlsList) -->
<Form>
  <HiddenField Name="ControlsList" Value="${ControlsList}" />
  <HiddenField Name="retRecords" />
  <Label Name="label1" />
  <ListBox Name="lbColumnList" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
  <Button Name="__button5" />
  <Button Name="__button6" />
  <HPanel Name="lblCaption" />
  <MemoEdit Name="eFormula" />
  <CheckBox Name="chkCalc" />
  <HSpacer Name="hs1" />
  <Button Name="__button7" />
  <Button Name="__button8" />
  <Button Name="__button9" />
</Form>
