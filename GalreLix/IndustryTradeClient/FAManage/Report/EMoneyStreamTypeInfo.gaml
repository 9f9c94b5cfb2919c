<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.EMoneyStreamTypeInfoForm / EMoneyStreamTypeInfoAction; opened by its own page) -->
<Form>
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtName" />
  <DropDownEdit Name="edtDirectionName" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
