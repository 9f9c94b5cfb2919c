<?xml version="1.0" encoding="utf-8"?>
<!-- 存货批号数量明细表 (IndustryTradeClient.StockManage.Report.StockBatchNumberQuantityListForm / StockBatchNumberQuantityListAction; opened by CMStockBatchNumberQuantityListMenu, StockBatchNumberQuantityListMenu, StockBatchNumberQuntityGatherAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
