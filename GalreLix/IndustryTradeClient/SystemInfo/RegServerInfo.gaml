<?xml version="1.0" encoding="utf-8"?>
<!-- 服务支持 (IndustryTradeClient.SystemInfo.RegServerInfoForm / RegServerInfoAction; opened by RegServerInfoMenu) -->
<Form>
  <TextEdit Name="txtName" />
  <TextEdit Name="txtAddress" />
  <TextEdit Name="txtPhone" />
  <TextEdit Name="txtEmail" />
  <TextEdit Name="txtContact" />
  <MemoEdit Name="txtRemark" />
  <Button Name="btnOk" />
  <Button Name="btnCancel" />
</Form>
