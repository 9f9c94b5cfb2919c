<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库副单位数量明细表Action (IndustryTradeClient.StockManage.Report.GoodsStockQtyOtherDetailForm / GoodsStockQtyOtherDetailAction; opened by GoodsStocksFactAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
