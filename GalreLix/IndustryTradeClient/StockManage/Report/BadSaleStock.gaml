<?xml version="1.0" encoding="utf-8"?>
<!-- 滞销存货查询 (IndustryTradeClient.StockManage.Report.BadSaleStockForm / BadSaleStockAction; opened by BadSaleStockMenu; the service gives queryParams, dataSource) -->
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
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CheckBox Name="isshow" />
  <CMToolButton Name="btnListView" />
  <DropDownEdit Name="ddlselection" />
</Form>
