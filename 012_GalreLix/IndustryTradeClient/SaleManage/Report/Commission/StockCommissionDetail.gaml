<?xml version="1.0" encoding="utf-8"?>
<!-- 存货委托代销明细表 (IndustryTradeClient.SaleManage.Report.Commission.StockCommissionDetailForm / StockCommissionDetailAction; opened by StockCommissionDetailMenu, has; the service gives queryParams, dataSource) -->
<Form>
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
