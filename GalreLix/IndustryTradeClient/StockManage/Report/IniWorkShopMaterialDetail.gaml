<?xml version="1.0" encoding="utf-8"?>
<!-- 期初车间材料明细表 (IndustryTradeClient.StockManage.Report.IniWorkShopMaterialDetailForm / IniWorkShopMaterialDetailAction; opened by IniWorkShopMaterialDetailMenu, IniWorkShopMaterialBalanceAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
