<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.SummaryInfoForm / SummaryInfoAction -->
<Form>
  <CMTitleLable Name="lbltitle" />
  <DropDownEdit Name="ddpusercode" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtNamePY" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <HiddenField Name="hidTypeId" />
  <HiddenField Name="hidParid" />
  <Button Name="btnOK" />
  <Button Name="btnColse" />
</Form>
