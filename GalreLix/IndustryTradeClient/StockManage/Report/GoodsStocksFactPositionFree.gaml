<?xml version="1.0" encoding="utf-8"?>
<!-- 空闲货位查询 (IndustryTradeClient.StockManage.Report.GoodsStocksFactPositionFreeForm / GoodsStocksFactPositionFreeAction; opened by GoodsStocksFactPositionFreeMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
