<?xml version="1.0" encoding="utf-8"?>
<!-- 总仓报警设置 (IndustryTradeClient.StockManage.Report.SetStocksWarnForm / SetStocksWarnAction; opened by WarningAddAction; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
  </CMXWGrid>
</Form>
