<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.WGtypeInfoForm / WGtypeInfoAction -->
<Form>
  <HiddenField Name="retRecords" />
  <TextEdit Name="txtUserCode" />
  <TextEdit Name="txtFullName" />
  <CMXWGrid Name="grid">
    <SelectorColumn Name="__卍grid卍selectorColumn1" />
    <SelectorColumn Name="__卍grid卍selectorColumn2" />
  </CMXWGrid>
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CancelButton Name="btnColse" />
</Form>
