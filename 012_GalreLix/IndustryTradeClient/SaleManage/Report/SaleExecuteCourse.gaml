<?xml version="1.0" encoding="utf-8"?>
<!-- 销售跟踪执行表 (IndustryTradeClient.SaleManage.Report.SaleExecuteCourseForm / SaleExecuteCourseAction; opened by registered, VchOrderStatBillDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
