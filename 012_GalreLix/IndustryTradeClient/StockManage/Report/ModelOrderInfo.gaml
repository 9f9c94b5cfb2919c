<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.Report.ModelOrderInfoForm / ModelOrderInfoAction; opened by ModelOrderInfoAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
