<?xml version="1.0" encoding="utf-8"?>
<!-- 库存数量明细表 (IndustryTradeClient.StockManage.Report.StockQtyDetailForm / StockQtyDetailAction; opened by QtyStockListDetailMenu, StockYearOldAction, StockDistributingListAction; the service gives queryParams, dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="title" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
