<?xml version="1.0" encoding="utf-8"?>
<!-- 存货采购汇总表 (IndustryTradeClient.BuyManage.Report.StockBuyGatherForm / StockBuyGatherAction; opened by StockBuyGatherMenu, BuyGatherBaseAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
