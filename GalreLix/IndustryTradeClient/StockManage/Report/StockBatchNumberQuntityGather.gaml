<?xml version="1.0" encoding="utf-8"?>
<!-- 存货批号数量汇总表 (IndustryTradeClient.StockManage.Report.StockBatchNumberQuntityGatherForm / StockBatchNumberQuntityGatherAction; opened by CMStockBatchNumberQuntityGatherMenu, StockBatchNumberQuntityGatherMenu; the service gives dataSource) -->
<Form>
  <DropDownEdit Name="ddlselection" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
</Form>
