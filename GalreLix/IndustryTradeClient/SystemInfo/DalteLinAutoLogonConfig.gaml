<?xml version="1.0" encoding="utf-8"?>
<!-- 财务报表连接设置 (IndustryTradeClient.SystemInfo.DalteLinAutoLogonConfigForm / DalteLinAutoLogonConfigAction; opened by DalteLinAutoLogonConfigMenu, MenuCheckAction) -->
<Form>
  <TextEdit Name="txtIP" />
  <TextEdit Name="txtHost" />
  <PasswordEdit Name="txtPassWord" />
  <CheckBox Name="chkBRemote" />
  <Button Name="btnOk" />
</Form>
