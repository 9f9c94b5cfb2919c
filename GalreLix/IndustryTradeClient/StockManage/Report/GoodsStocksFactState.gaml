<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库分布表 (IndustryTradeClient.StockManage.Report.GoodsStocksFactStateForm / GoodsStocksFactStateAction; opened by GoodsStocksFactStateMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
