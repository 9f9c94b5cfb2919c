<?xml version="1.0" encoding="utf-8"?>
<!-- 更换操作员 (IndustryTradeClient.SystemInfo.ChangeOPForm / ChangeOPAction; opened by ChangeOPMenu) -->
<Form>
  <DropDownEdit Name="edtUsers" />
  <PasswordEdit Name="edtPassword" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
