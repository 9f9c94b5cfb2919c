<?xml version="1.0" encoding="utf-8"?>
<!-- 库存数量明细表 (IndustryTradeClient.StockManage.Report.StockQtyDetailForm / StockQtyDetailAction; opened by QtyStockListDetailMenu, StockYearOldAction, StockDistributingListAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="title" />
</Form>
