<?xml version="1.0" encoding="utf-8"?>
<!-- 实物商品数量分析表 (IndustryTradeClient.StockManage.Report.StockNumberDetailForm / StockNumberDetailAction; opened by StockNumberDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
