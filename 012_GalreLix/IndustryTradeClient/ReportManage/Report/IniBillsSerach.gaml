<?xml version="1.0" encoding="utf-8"?>
<!-- 期初单据查询 (IndustryTradeClient.ReportManage.Report.IniBillsSerachForm / IniBillsSerachAction; opened by IniBillsSearchMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
