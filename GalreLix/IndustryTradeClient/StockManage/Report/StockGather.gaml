<?xml version="1.0" encoding="utf-8"?>
<!-- 库存数量汇总表 (IndustryTradeClient.StockManage.Report.StockGatherForm / StockGatherAction; opened by QtyStockGatherMenu, StockGatherMenu, StockGatherBaseAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="lbltitle" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
