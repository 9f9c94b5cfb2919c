<?xml version="1.0" encoding="utf-8"?>
<!-- 工序统计表 (IndustryTradeClient.WAManage.Report.GZWorkProcessDetailForm / GZWorkProcessDetailAction; opened by GZWorkProcessDetailMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
