<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.ChangePrintPasswordForm / ChangePrintPasswordAction; opened by its own page) -->
<Form>
  <PasswordEdit Name="edtOldPassword" />
  <PasswordEdit Name="edtNewPassword" />
  <PasswordEdit Name="edtConNewPassword" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
