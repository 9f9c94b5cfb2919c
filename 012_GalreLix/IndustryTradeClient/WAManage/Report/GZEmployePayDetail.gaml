<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WAManage.Report.GZEmployePayDetailForm / GZEmployePayDetailAction; opened by has, GZEmployePayReportAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
