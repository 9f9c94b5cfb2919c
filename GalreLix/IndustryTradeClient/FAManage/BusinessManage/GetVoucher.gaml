<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.GetVoucherForm / GetVoucherAction; opened by its own page) -->
<Form>
  <DropDownEdit Name="edtVoucherType" />
  <SpinEdit Name="edtVoucherNo" />
  <Button Name="btnOK" />
  <Button Name="__button1" />
</Form>
