<?xml version="1.0" encoding="utf-8"?>
<!-- 启用OA设置 (IndustryTradeClient.SystemInfo.SetOAForm / SetOAAction; opened by SetOAMenu) -->
<Form>
  <DropDownEdit Name="selAccount" />
  <TextEdit Name="txtUserId" />
  <TextEdit Name="txtPassword" />
  <Button Name="btnOK" />
  <Button Name="btnClose" />
</Form>
