<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BuyManage.Bills.BillInquirePriceAUForm / BillInquirePriceAUAction; opened by its own page) -->
<Form>
  <HiddenField Name="vchcode" />
  <HiddenField Name="brate" />
  <CMToolButton Name="btnSave" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnClose" />
  <XWSelectorEdit Name="edtBType" />
  <XWSelectorEdit Name="edtEType" />
  <DateEdit Name="edtAskDate" />
  <XWSelectorEdit Name="edtPType" />
  <TextEdit Name="edtstandard" />
  <TextEdit Name="edttype" />
  <TextEdit Name="edtunit" />
  <DateEdit Name="edtBeginDate" />
  <DateEdit Name="edtEndDate" />
  <XWSelectorEdit Name="edtUserDefined01" />
  <XWSelectorEdit Name="edtUserDefined02" />
  <XWSelectorEdit Name="edtCustom3" />
  <XWSelectorEdit Name="edtCustom4" />
  <XWSelectorEdit Name="edtSummary" />
  <CMXWGrid Name="grid">
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <XWNumberColumn Name="xWNumberColumn3" />
    <XWNumberColumn Name="xWNumberColumn4" />
    <NumberColumn DataField="qtyup" />
    <TextColumn DataField="price" />
    <TextColumn DataField="tax" />
    <TextColumn DataField="taxprice" />
  </CMXWGrid>
  <Label Name="lblNextQtyDown" />
</Form>
