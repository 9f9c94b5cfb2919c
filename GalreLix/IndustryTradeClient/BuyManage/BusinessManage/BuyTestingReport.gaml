<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BuyManage.BusinessManage.BuyTestingReportForm / BuyTestingReportAction; opened by BillBuyQMCheckAction) -->
<Form>
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnDelete" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TextEdit Name="edtNumber" />
  <TextEdit Name="edtPtype" />
  <TextEdit Name="edtStandard" />
  <TextEdit Name="edtType" />
  <NumberEdit Name="edtBillQty" />
  <XWSelectorEdit Name="edtEtype" />
  <TextEdit Name="edtCheckNumber" />
  <TextEdit Name="edtOrderNumber" />
  <XWSelectorEdit Name="edtComment" />
  <TextEdit Name="edtEtype2" />
  <CMXWGrid Name="grid">
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <XWSelectorColumn Name="xWSelectorColumn3" />
    <XWSelectorColumn Name="xWSelectorColumn4" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <TextColumn Name="textColumn1" />
  </CMXWGrid>
</Form>
