<?xml version="1.0" encoding="utf-8"?>
<!-- 客户协议价编辑 (IndustryTradeClient.BasicInfo.BusinessManage.CustomerAgreeMentPriceEditorForm / CustomerAgreeMentPriceEditorAction; opened by its own page) -->
<Form>
  <CMToolButton Name="btnMakePrice" />
  <CMToolButton Name="btnSave" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lblTitle" />
  <XWSelectorEdit Name="edtBType" />
  <CheckBox Name="chkIsTaxPrice" />
  <CheckBox Name="chkContinued" />
  <CMXWGrid Name="grid">
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <TextColumn Name="textColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
</Form>
