<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.GeneralManage.BusinessManage.BankCheckCondForm / BankCheckCondAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CheckBox Name="total" />
  <CheckBox Name="settlementdate" />
  <CheckBox Name="settlementtype" />
  <CheckBox Name="settlementno" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
