<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.Report.ProduceModelEditorForm / ProduceModelEditorAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtFullName" />
  <XWSelectorEdit Name="edtPtype" />
  <TextEdit Name="edtSummary" />
  <CheckBox Name="chkAssemble" />
  <CheckBox Name="chkSplit" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid">
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <XWNumberColumn DataField="qty" />
    <XWNumberColumn DataField="rate" />
  </CMXWGrid>
</Form>
