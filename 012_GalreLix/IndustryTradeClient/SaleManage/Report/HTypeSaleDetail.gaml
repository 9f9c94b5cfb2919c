<?xml version="1.0" encoding="utf-8"?>
<!-- 销售明细表页面 (IndustryTradeClient.SaleManage.Report.HTypeSaleDetailForm / HTypeSaleDetailAction; opened by HTypeSaleDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMXWGrid Name="gridGather" />
  <CheckBox Name="cklMode" />
  <CMToolButton Name="btnView" />
  <CMReportAction Name="printAction" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
