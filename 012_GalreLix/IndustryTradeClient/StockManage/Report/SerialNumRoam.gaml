<?xml version="1.0" encoding="utf-8"?>
<!-- 序列号流转表 (IndustryTradeClient.StockManage.Report.SerialNumRoamForm / SerialNumRoamAction; opened by SerialNumRoamMenu, SerialNumDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
