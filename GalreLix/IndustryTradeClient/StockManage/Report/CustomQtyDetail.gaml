<?xml version="1.0" encoding="utf-8"?>
<!-- 自定义数量明细表 (IndustryTradeClient.StockManage.Report.CustomQtyDetailForm / CustomQtyDetailAction; opened by CustomQtyDetailMenu, CustomQtyBalanceAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
