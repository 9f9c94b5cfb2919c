<?xml version="1.0" encoding="utf-8"?>
<!-- 销售开票回款明细账 (IndustryTradeClient.SaleManage.Report.InvoiceSaleDetailForm / InvoiceSaleDetailAction; opened by InvoiceSaleDetailMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
