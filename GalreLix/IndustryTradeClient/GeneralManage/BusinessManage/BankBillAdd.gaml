<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.GeneralManage.BusinessManage.BankBillAddForm / BankBillAddAction; opened by its own page) -->
<Form>
  <TextEdit Name="ticketno" />
  <XWSelectorEdit Name="btype" />
  <DateEdit Name="todate" />
  <NumberEdit Name="total" />
  <TextEdit Name="memo" />
  <CheckBox Name="finishstatus" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
