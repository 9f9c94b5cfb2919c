<?xml version="1.0" encoding="utf-8"?>
<!-- 《管家婆》版本信息 (IndustryTradeClient.SystemInfo.AboutForm / AboutAction; opened by AboutMenu) -->
<Form>
  <Label Name="ProductName" />
  <Label Name="Build" />
  <Label Name="RegCompanyName" />
  <Label Name="RegArea" />
  <Label Name="RegDogNo" />
  <Label Name="RegUserCount" />
  <Label Name="RegCardNo" />
  <Label Name="RegFirstDate" />
  <Label Name="RegDate" />
  <Label Name="RegCertCode" />
  <Label Name="RegSafeCode" />
  <Label Name="Commpany" />
  <Label Name="Area" />
  <Label Name="Email" />
  <Label Name="ProductUrl" />
  <Label Name="CompanyUrl" />
  <Button Name="btnOK" />
</Form>
