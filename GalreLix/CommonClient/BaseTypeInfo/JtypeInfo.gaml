<?xml version="1.0" encoding="utf-8"?>
<!-- 结算方式 (CommonClient.BaseTypeInfo.JtypeInfoForm / JtypeInfoAction) -->
<Form>
  <TextEdit Name="txtUserCode" />
  <TextEdit Name="txtFullName" />
  <TextEdit Name="txtNamePY" />
  <MemoEdit Name="txtComment" />
  <Button Name="btnOk" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
