<?xml version="1.0" encoding="utf-8"?>
<!-- 存货批号明细表 (IndustryTradeClient.StockManage.Report.StockBatchNumberListForm / StockBatchNumberListAction; opened by CMStockBatchNumberListMenu, StockBatchNumberListMenu, StockBatchNumberGatherAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
