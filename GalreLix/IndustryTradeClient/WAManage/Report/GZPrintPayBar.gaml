<?xml version="1.0" encoding="utf-8"?>
<!-- 打印工资条 (IndustryTradeClient.WAManage.Report.GZPrintPayBarForm / GZPrintPayBarAction; opened by GZPrintPayBarMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
