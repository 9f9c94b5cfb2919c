<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.BaseQueryFormForm / BaseQueryFormAction -->
<Form>
  <HiddenField Name="JxcBeginDate" />
  <HiddenField Name="JxcEndDate" />
  <HiddenField Name="BeginDate" />
  <HiddenField Name="EndDate" />
  <HiddenField Name="YearBeginDate" />
  <HiddenField Name="YearEndDate" />
  <VPanel Name="vControlParent" />
  <CheckBox Name="chkSaveDate" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
