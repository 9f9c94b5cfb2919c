<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.WTypeInfoForm / WTypeInfoAction -->
<Form>
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtNamePY" />
  <TextEdit Name="edtFullName" />
  <MemoEdit Name="edtComment" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
