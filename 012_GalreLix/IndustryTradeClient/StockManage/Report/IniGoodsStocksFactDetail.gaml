<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库管理 (IndustryTradeClient.StockManage.Report.IniGoodsStocksFactDetailForm / IniGoodsStocksFactDetailAction; opened by IniOverGoodsStocksFactMenu, IniGoodsStocksFactMenu, IniGoodsStocksFactDetailMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
