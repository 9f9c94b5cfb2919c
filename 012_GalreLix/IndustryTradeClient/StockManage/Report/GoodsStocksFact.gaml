<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库库存余额表 (IndustryTradeClient.StockManage.Report.GoodsStocksFactForm / GoodsStocksFactAction; opened by GoodsStocksFactMenu, for; the service gives queryParams, dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <CMToolButton Name="btnQueryCond" />
  <DropDownEdit Name="ddlselection" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
