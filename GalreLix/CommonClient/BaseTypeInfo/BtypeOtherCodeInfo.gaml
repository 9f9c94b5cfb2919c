<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.BtypeOtherCodeInfoForm / BtypeOtherCodeInfoAction -->
<Form>
  <XWSelectorEdit Name="edtBtype" />
  <CMXWGrid Name="mainGrid">
    <SelectorColumn Name="__卍mainGrid卍selectorColumn1" />
    <SelectorColumn Name="__卍mainGrid卍selectorColumn2" />
  </CMXWGrid>
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="btnHelp" />
  <Button Name="btnOk" />
  <CancelButton Name="btnCancel" />
  <CancelButton Name="btnColse" />
</Form>
