<?xml version="1.0" encoding="utf-8"?>
<!-- 插件在线注册信息 (CommonClient.PlugIn.PlugInOnlineRegInfoForm / PlugInOnlineRegInfoAction) -->
<Form>
  <VPanel Name="pnlInfo" />
  <TextEdit Name="edtCompany" />
  <TextEdit Name="edtAddress" />
  <TextEdit Name="edtContact" />
  <TextEdit Name="edtEMail" />
  <TextEdit Name="edtTelephone" />
  <NumberEdit Name="edtCellphone" />
  <Button Name="btnModify" />
  <Button Name="btnApply" />
  <Button Name="btnClose" />
</Form>
