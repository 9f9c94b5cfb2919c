<?xml version="1.0" encoding="utf-8"?>
<!-- 畅销存货查询 (IndustryTradeClient.StockManage.Report.WellSaleStockForm / WellSaleStockAction; opened by WellSaleStockMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnGatherSet" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMToolButton Name="btnListView" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <DropDownEdit Name="ddlselection" />
</Form>
