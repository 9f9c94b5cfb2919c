<?xml version="1.0" encoding="utf-8"?>
<!-- 存货委托代销汇总表 (IndustryTradeClient.SaleManage.Report.Commission.StockCommissionGatherForm / StockCommissionGatherAction; opened by StockCommissionGatherMenu, has; the service gives queryParams, dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <CMToolButton Name="btnQueryCond" />
  <DropDownEdit Name="ddlselection" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
