<?xml version="1.0" encoding="utf-8"?>
<!-- 空闲货位查询 (IndustryTradeClient.StockManage.Report.GoodsStocksFactPositionFreeForm / GoodsStocksFactPositionFreeAction; opened by GoodsStocksFactPositionFreeMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
