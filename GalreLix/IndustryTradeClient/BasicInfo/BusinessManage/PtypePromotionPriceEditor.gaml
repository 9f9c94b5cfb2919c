<?xml version="1.0" encoding="utf-8"?>
<!-- 存货多级促销价格编辑器 (IndustryTradeClient.BasicInfo.BusinessManage.PtypePromotionPriceEditorForm / PtypePromotionPriceEditorAction; opened by its own page) -->
<Form>
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnClose" />
  <TextEdit Name="edtNumber" />
  <TextEdit Name="edtFullName" />
  <DateEdit Name="edtBillDate" />
  <XWSelectorEdit Name="edtBType" />
  <DateEdit Name="edtBeginDate" />
  <DateEdit Name="edtEndDate" />
  <XWSelectorEdit Name="edtSummary" />
  <TextEdit Name="edtMaker" />
  <TextEdit Name="edtModifier" />
  <TextEdit Name="edtModifyTime" />
  <CheckBox Name="chkTaxPrice" />
  <CheckBox Name="chkContinued" />
  <CMXWGrid Name="ptypeGrid">
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <TextColumn Name="textColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="levelGrid">
    <TextColumn Name="textColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
  </CMXWGrid>
</Form>
