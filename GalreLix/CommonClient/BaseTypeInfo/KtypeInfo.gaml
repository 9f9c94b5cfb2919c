<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库信息 (CommonClient.BaseTypeInfo.KtypeInfoForm / KtypeInfoAction) -->
<Form>
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <CMQRCodeImageButton Name="btnQRCode" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="edtNamePY" />
  <TextEdit Name="edtName" />
  <MemoEdit Name="edtComment" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <CheckBox Name="ckbEnPosition" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
