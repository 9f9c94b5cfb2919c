<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.PositionInfoForm / PositionInfoAction -->
<Form>
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <CMQRCodeImageButton Name="btnQRCode" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="edtNamePY" />
  <TextEdit Name="edtName" />
  <DropDownEdit Name="ddpKtype" />
  <MemoEdit Name="edtComment" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
