<?xml version="1.0" encoding="utf-8"?>
<!-- 销售明细表SaleDetail (IndustryTradeClient.SaleManage.Report.KTypeSaleDetailForm / KTypeSaleDetailAction; opened by KTypeSaleDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnView" />
  <CMReportAction Name="printAction" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
