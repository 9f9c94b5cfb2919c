<?xml version="1.0" encoding="utf-8"?>
<!-- 界面行动控制 (IndustryTradeClient.SaleManage.Report.DTypeSaleDetailForm / DTypeSaleDetailAction; opened by DTypeSaleDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnView" />
  <CMReportAction Name="printAction" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
