<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.WPtypeInfoForm / WPtypeInfoAction -->
<Form>
  <CMQRCodeImageButton Name="btnQRCode" />
  <TextEdit Name="txtUserCode" />
  <TextEdit Name="txtFullName" />
  <XWSelectorEdit Name="edtWGType" />
  <NumberEdit Name="edtUnitSalary" />
  <XWSelectorEdit Name="edtWType" />
  <XWSelectorEdit Name="edtFType" />
  <MemoEdit Name="txtComment" />
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="btnOk" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
