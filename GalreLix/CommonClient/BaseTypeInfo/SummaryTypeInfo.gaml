<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.SummaryTypeInfoForm / SummaryTypeInfoAction -->
<Form>
  <CMTitleLable Name="lbltitle" />
  <TextEdit Name="edtsummary" />
  <TextEdit Name="edtNamePY" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <TextEdit Name="edtUserCode" />
  <HiddenField Name="hidTypeId" />
  <HiddenField Name="hidParid" />
  <Button Name="btnOK" />
  <Button Name="btnColse" />
</Form>
