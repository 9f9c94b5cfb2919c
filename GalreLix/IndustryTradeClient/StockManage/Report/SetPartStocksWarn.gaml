<?xml version="1.0" encoding="utf-8"?>
<!-- 设置配件预警 (IndustryTradeClient.StockManage.Report.SetPartStocksWarnForm / SetPartStocksWarnAction; opened by WarningAddAction) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TreeView Name="tvTree" />
  <CMXWGrid Name="grid">
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
  </CMXWGrid>
</Form>
