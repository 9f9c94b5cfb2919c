<?xml version="1.0" encoding="utf-8"?>
<!-- 支付工资 (IndustryTradeClient.WAManage.BusinessManage.Pay.GZPayForm / GZPayAction; opened by GZPayMenu) -->
<Form>
  <HiddenField Name="dtotal" />
  <SpinEdit Name="txtYear" />
  <DropDownEdit Name="txtMonth" />
  <SelectorEdit Name="txtAccount" />
  <NumberEdit Name="txtGZTotal" />
  <NumberEdit Name="txtPayTotal" />
  <DateEdit Name="txtDate" />
  <SelectorEdit Name="txtAType" />
  <XWSelectorEdit Name="txtEType" />
  <NumberEdit Name="txtTotal" />
  <Button Name="btnHelp" />
  <Button Name="btnVoucher" />
  <Button Name="btnExit" />
</Form>
