<?xml version="1.0" encoding="utf-8"?>
<!-- 产品条形分布表 (IndustryTradeClient.StockManage.Report.ProductDistributeForm / ProductDistributeAction; opened by GoodsStocksBalanceAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
