<?xml version="1.0" encoding="utf-8"?>
<!-- 客户委托代销明细表 (IndustryTradeClient.SaleManage.Report.Commission.ClientCommissionDetailForm / ClientCommissionDetailAction; opened by ClientCommissionDetailMenu, ClientCommissionGatherAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
