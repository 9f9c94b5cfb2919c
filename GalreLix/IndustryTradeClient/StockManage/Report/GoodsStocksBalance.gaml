<?xml version="1.0" encoding="utf-8"?>
<!-- 库存余额表 (IndustryTradeClient.StockManage.Report.GoodsStocksBalanceForm / GoodsStocksBalanceAction; opened by GoodsStocksBalanceMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
