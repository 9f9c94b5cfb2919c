<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库库存余额表 (IndustryTradeClient.StockManage.Report.GoodsStocksFactForm / GoodsStocksFactAction; opened by GoodsStocksFactMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
