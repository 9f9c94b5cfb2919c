<?xml version="1.0" encoding="utf-8"?>
<!-- 存货批号汇总表 (IndustryTradeClient.StockManage.Report.StockBatchNumberGatherForm / StockBatchNumberGatherAction; opened by CMStockBatchNumberGatherMenu, StockBatchNumberGatherMenu; the service gives queryParams, dataSource) -->
<Form>
  <DropDownEdit Name="ddlselection" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <CMToolButton Name="btnQueryCond" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
