<?xml version="1.0" encoding="utf-8"?>
<!-- 期初委托结存单明细表 (IndustryTradeClient.StockManage.Report.IniGoodsStocksComDetailForm / IniGoodsStocksComDetailAction; opened by IniGoodsStocksComDetailMenu, IniGoodsStocksComGroupAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
