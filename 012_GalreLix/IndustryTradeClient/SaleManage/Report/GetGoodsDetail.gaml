<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SaleManage.Report.GetGoodsDetailForm / GetGoodsDetailAction; opened by how; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
