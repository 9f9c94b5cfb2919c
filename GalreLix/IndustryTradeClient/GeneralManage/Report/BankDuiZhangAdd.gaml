<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.GeneralManage.Report.BankDuiZhangAddForm / BankDuiZhangAddAction; opened by its own page) -->
<Form>
  <DateEdit Name="date" />
  <SpinEdit Name="serialNo" />
  <XWSelectorEdit Name="jtype" />
  <TextEdit Name="settlementno" />
  <XWSelectorEdit Name="etype" />
  <NumberEdit Name="debittotal" />
  <NumberEdit Name="lendtotal" />
  <XWSelectorEdit Name="summary" />
  <CheckBox Name="cbklxsr" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
