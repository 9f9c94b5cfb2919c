<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库明细表 (IndustryTradeClient.StockManage.Report.GoodsStocksDetailForm / GoodsStocksDetailAction; opened by GoodsStocksDetailMenu, GoodsStocksFactStateAction, ReportPositionGeneralLedgerAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
