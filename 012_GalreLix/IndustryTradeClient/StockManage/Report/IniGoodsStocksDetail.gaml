<?xml version="1.0" encoding="utf-8"?>
<!-- 期初库存结存单明细表 (IndustryTradeClient.StockManage.Report.IniGoodsStocksDetailForm / IniGoodsStocksDetailAction; opened by IniGoodsStocksDetailMenu, IniGoodsStockGroupAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
