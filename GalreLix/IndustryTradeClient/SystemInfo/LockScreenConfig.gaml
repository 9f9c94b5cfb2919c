<?xml version="1.0" encoding="utf-8"?>
<!-- 设置锁屏密码 (IndustryTradeClient.SystemInfo.LockScreenConfigForm / LockScreenConfigAction; opened by LockScreenConfigMenu) -->
<Form>
  <PasswordEdit Name="edtOldPassword" />
  <PasswordEdit Name="edtNewPassword" />
  <PasswordEdit Name="edtConNewPassword" />
  <Button Name="btnClear" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
