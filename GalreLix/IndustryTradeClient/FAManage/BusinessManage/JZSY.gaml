<?xml version="1.0" encoding="utf-8"?>
<!-- 结转损益 (IndustryTradeClient.FAManage.BusinessManage.JZSYForm / JZSYAction; opened by JZSYMenu) -->
<Form>
  <Image Name="imgLeft" />
  <Label Name="lblPeriod" />
  <CheckBox Name="cbxMakeVoucher" />
  <CheckBox Name="cbxEndPeriod" />
  <CheckBox Name="chkApart" />
  <Button Name="btnConfig" />
  <Button Name="__button1" />
</Form>
