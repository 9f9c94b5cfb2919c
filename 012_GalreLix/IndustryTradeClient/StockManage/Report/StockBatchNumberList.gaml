<?xml version="1.0" encoding="utf-8"?>
<!-- 存货批号明细表 (IndustryTradeClient.StockManage.Report.StockBatchNumberListForm / StockBatchNumberListAction; opened by CMStockBatchNumberListMenu, StockBatchNumberListMenu, StockBatchNumberGatherAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
