<?xml version="1.0" encoding="utf-8"?>
<!-- 外销货物收入明细表 (IndustryTradeClient.SaleManage.Report.ETypeSaleDetailForm / ETypeSaleDetailAction; opened by ETypeSaleDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnView" />
  <CMReportAction Name="printAction" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
