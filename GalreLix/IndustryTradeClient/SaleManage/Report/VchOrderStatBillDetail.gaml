<?xml version="1.0" encoding="utf-8"?>
<!-- 销售订单明细表 (IndustryTradeClient.SaleManage.Report.VchOrderStatBillDetailForm / VchOrderStatBillDetailAction; opened by SaleVchOrderStatBillDetailMenu, VchOrderStatAction, VirtualStoreStateAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
