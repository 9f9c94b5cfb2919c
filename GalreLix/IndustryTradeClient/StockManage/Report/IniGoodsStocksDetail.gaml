<?xml version="1.0" encoding="utf-8"?>
<!-- 期初库存结存单明细表 (IndustryTradeClient.StockManage.Report.IniGoodsStocksDetailForm / IniGoodsStocksDetailAction; opened by IniGoodsStocksDetailMenu, IniGoodsStockGroupAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
