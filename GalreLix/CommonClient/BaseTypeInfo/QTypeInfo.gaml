<?xml version="1.0" encoding="utf-8"?>
<!-- 基本信息 (CommonClient.BaseTypeInfo.QTypeInfoForm / QTypeInfoAction) -->
<Form>
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="edtNamePY" />
  <MemoEdit Name="edtComment" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
