<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.UserDefinedSetEditForm / UserDefinedSetEditAction -->
<Form>
  <DropDownEdit Name="ddpUserClass" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="edtNamePY" />
  <HiddenField Name="hidTypeId" />
  <HiddenField Name="hidParid" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
