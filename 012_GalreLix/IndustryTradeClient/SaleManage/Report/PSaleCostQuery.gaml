<?xml version="1.0" encoding="utf-8"?>
<!-- 销售按单毛利表 (IndustryTradeClient.SaleManage.Report.PSaleCostQueryForm / PSaleCostQueryAction; opened by PSaleCostQueryMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
