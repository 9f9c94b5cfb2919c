<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.GroupEditForm / GroupEditAction; opened by GroupEditAction) -->
<Form>
  <TextEdit Name="edtFullName" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
