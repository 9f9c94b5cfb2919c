<?xml version="1.0" encoding="utf-8"?>
<!-- 销售订单明细表 (IndustryTradeClient.SaleManage.Report.VchOrderStatBillDetailForm / VchOrderStatBillDetailAction; opened by SaleVchOrderStatBillDetailMenu, reads, VirtualStoreStateAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
