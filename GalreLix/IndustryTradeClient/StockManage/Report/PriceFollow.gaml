<?xml version="1.0" encoding="utf-8"?>
<!-- 价格跟踪 (IndustryTradeClient.StockManage.Report.PriceFollowForm / PriceFollowAction; opened by PriceFollowMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnInsert" />
  <CMToolButton Name="btnUpdate" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnDeleteClass" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
