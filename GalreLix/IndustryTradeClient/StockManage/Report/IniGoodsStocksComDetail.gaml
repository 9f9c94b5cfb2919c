<?xml version="1.0" encoding="utf-8"?>
<!-- 期初委托结存单明细表 (IndustryTradeClient.StockManage.Report.IniGoodsStocksComDetailForm / IniGoodsStocksComDetailAction; opened by IniGoodsStocksComDetailMenu, IniGoodsStocksComGroupAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
