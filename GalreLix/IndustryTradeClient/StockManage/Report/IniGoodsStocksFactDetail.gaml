<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库管理 (IndustryTradeClient.StockManage.Report.IniGoodsStocksFactDetailForm / IniGoodsStocksFactDetailAction; opened by IniOverGoodsStocksFactMenu, IniGoodsStocksFactMenu, IniGoodsStocksFactDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
