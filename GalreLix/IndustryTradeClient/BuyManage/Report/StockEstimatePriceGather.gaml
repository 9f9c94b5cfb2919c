<?xml version="1.0" encoding="utf-8"?>
<!-- 存货估价入库汇总表 (IndustryTradeClient.BuyManage.Report.StockEstimatePriceGatherForm / StockEstimatePriceGatherAction; opened by PtypeStockEstimatePriceGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
