<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商估价入库汇总表 (IndustryTradeClient.BuyManage.Report.ProviderEstimatePriceGatherForm / ProviderEstimatePriceGatherAction; opened by StypeStockEstimatePriceGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
