<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库账面对账明细表 (IndustryTradeClient.StockManage.Report.GoodsStockFactDetailForm / GoodsStockFactDetailAction; opened by GoodsStockFactDetailMenu, GoodsStocksDiffAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
