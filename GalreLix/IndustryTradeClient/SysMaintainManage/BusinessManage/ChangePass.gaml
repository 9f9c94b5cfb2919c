<?xml version="1.0" encoding="utf-8"?>
<!-- 修改口令 (IndustryTradeClient.SysMaintainManage.BusinessManage.ChangePassForm / ChangePassAction; opened by ChangePassMenu) -->
<Form>
  <PasswordEdit Name="edtOldPassword" />
  <PasswordEdit Name="edtNewPassword" />
  <PasswordEdit Name="edtConNewPassword" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
