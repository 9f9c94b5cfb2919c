<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.QueryConditionBoxForm / QueryConditionBoxAction -->
<Form>
  <HiddenField Name="JxcPeriod" />
  <HiddenField Name="Period" />
  <HiddenField Name="JxcBeginDate" />
  <HiddenField Name="JxcEndDate" />
  <HiddenField Name="BeginDate" />
  <HiddenField Name="EndDate" />
  <HiddenField Name="YearBeginDate" />
  <HiddenField Name="YearEndDate" />
  <HiddenField Name="IniStartDate" />
  <HiddenField Name="IniEndDate" />
  <HiddenField Name="LogOnPeriodBeginDate" />
  <HPanel Name="pnlMain" />
  <VBlock Name="blkTree" />
  <HPanel Name="hLeftImg" />
  <CMImageButton Name="imgSave" />
  <CMImageButton Name="imgSaveAs" />
  <CMImageButton Name="imgDelete" />
  <CMImageButton Name="imgReName" />
  <TreeView Name="tvParamGroup" />
  <VPanel Name="vControlParent" />
  <CheckBox Name="chkSaveDate" />
  <CheckBox Name="chkInstantQuery" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
