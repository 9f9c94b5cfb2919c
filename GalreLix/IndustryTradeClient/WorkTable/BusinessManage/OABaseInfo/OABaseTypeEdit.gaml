<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.OABaseTypeEditForm / OABaseTypeEditAction; opened by its own page) -->
<Form>
  <TextEdit Name="edtFullName" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
