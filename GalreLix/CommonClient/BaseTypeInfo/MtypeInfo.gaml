<?xml version="1.0" encoding="utf-8"?>
<!-- 商品类别管理 (CommonClient.BaseTypeInfo.MtypeInfoForm / MtypeInfoAction; opened by MSelectorAction) -->
<Form>
  <TextEdit Name="txtUserCode" />
  <TextEdit Name="txtFullName" />
  <TextEdit Name="txtNamePY" />
  <MemoEdit Name="txtComment" />
  <Button Name="btnOk" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
