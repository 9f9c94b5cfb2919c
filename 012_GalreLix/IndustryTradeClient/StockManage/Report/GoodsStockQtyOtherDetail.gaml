<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库副单位数量明细表Action (IndustryTradeClient.StockManage.Report.GoodsStockQtyOtherDetailForm / GoodsStockQtyOtherDetailAction; opened by for; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
