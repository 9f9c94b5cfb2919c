<?xml version="1.0" encoding="utf-8"?>
<!-- 期初车间材料明细表 (IndustryTradeClient.StockManage.Report.IniWorkShopMaterialDetailForm / IniWorkShopMaterialDetailAction; opened by IniWorkShopMaterialDetailMenu, IniWorkShopMaterialBalanceAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
