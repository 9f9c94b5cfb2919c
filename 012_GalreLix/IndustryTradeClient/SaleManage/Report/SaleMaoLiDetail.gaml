<?xml version="1.0" encoding="utf-8"?>
<!-- 销售毛利明细表 (IndustryTradeClient.SaleManage.Report.SaleMaoLIDetailForm / SaleMaoLIDetailAction; opened by SaleMaoLiDetailMenu, ShowSaleMaoLihzAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
