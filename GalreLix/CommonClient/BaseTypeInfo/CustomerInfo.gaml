<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.CustomerInfoForm / CustomerInfoAction -->
<Form>
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <CMTitleLable Name="lblTitle" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="edtNamePY" />
  <MemoEdit Name="edtComment" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="bClose" />
</Form>
