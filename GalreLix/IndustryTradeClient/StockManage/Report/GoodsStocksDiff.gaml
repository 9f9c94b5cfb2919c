<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库账面差异汇总表 (IndustryTradeClient.StockManage.Report.GoodsStocksDiffForm / GoodsStocksDiffAction; opened by GoodsStocksDiffMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
