<?xml version="1.0" encoding="utf-8"?>
<!-- 计算器 (IndustryTradeClient.GeneralManage.BusinessManage.CalcForm / CalcAction; opened by its own page) -->
<Form>
  <HPanel Name="hpDisplay" />
  <HSpacer Name="hspacer" />
  <Label Name="display" />
  <Button Name="btnBS" />
  <Button Name="btnClear" />
  <Button Name="btnSpeedButton7" />
  <Button Name="btnSpeedButton8" />
  <Button Name="btnSpeedButton9" />
  <Button Name="btnDiv" />
  <Button Name="btnSqrt" />
  <Button Name="btnSpeedButton4" />
  <Button Name="btnSpeedButton5" />
  <Button Name="btnSpeedButton6" />
  <Button Name="btnMulit" />
  <Button Name="btnPer" />
  <Button Name="btnSpeedButton1" />
  <Button Name="btnSpeedButton2" />
  <Button Name="btnSpeedButton3" />
  <Button Name="btnSub" />
  <Button Name="btnSpeedButton14" />
  <Button Name="btnSpeedButton0" />
  <Button Name="btnSpeedButton10" />
  <Button Name="btnSpeedButton11" />
  <Button Name="btnAdd" />
  <Button Name="btnSpeedButton15" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
