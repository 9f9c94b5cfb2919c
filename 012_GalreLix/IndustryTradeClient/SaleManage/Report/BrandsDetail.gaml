<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SaleManage.Report.BrandsDetailForm / BrandsDetailAction; opened by BrandsDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
