<?xml version="1.0" encoding="utf-8"?>
<!-- 存货核算方法 (CommonClient.BaseTypeInfo.GPTypeInfoForm / GPTypeInfoAction) -->
<Form>
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <TextEdit Name="fullName" />
  <XWSelectorEdit Name="aTypeId" />
  <TextEdit Name="edtNamePY" />
  <XWSelectorEdit Name="oaTypeId" />
  <XWSelectorEdit Name="paTypeId" />
  <MemoEdit Name="edtComment" />
  <Label Name="tipLabel" />
  <CheckBox Name="ckbCopy" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
