<?xml version="1.0" encoding="utf-8"?>
<!-- 部门信息 (CommonClient.BaseTypeInfo.DtypeInfoForm / DtypeInfoAction) -->
<Form>
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <CMQRCodeImageButton Name="btnQRCode" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtNamePY" />
  <TextEdit Name="edtFullName" />
  <XWSelectorEdit Name="edtEmployee" />
  <MemoEdit Name="edtComment" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
