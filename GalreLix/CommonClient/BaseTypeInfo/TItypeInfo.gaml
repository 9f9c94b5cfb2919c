<?xml version="1.0" encoding="utf-8"?>
<!-- 检验项目 (CommonClient.BaseTypeInfo.TItypeInfoForm / TItypeInfoAction) -->
<Form>
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="edtNamePY" />
  <TextEdit Name="edtName" />
  <XWSelectorEdit Name="edtEtype" />
  <CheckBox Name="chkBuy" />
  <CheckBox Name="chkProduce" />
  <CheckBox Name="chkConsign" />
  <MemoEdit Name="edtStandard" />
  <MemoEdit Name="edtComment" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
