<?xml version="1.0" encoding="utf-8"?>
<!-- 修改银行对账单的服务器端服务 (IndustryTradeClient.GeneralManage.Report.BankDuiZhangModifyForm / BankDuiZhangModifyAction; opened by its own page) -->
<Form>
  <DateEdit Name="date" />
  <SpinEdit Name="serialNo" />
  <XWSelectorEdit Name="jtype" />
  <TextEdit Name="settlementno" />
  <XWSelectorEdit Name="etype" />
  <NumberEdit Name="debittotal" />
  <NumberEdit Name="lendtotal" />
  <XWSelectorEdit Name="summary" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
