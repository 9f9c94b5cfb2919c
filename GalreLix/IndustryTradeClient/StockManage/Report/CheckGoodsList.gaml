<?xml version="1.0" encoding="utf-8"?>
<!-- 库存盘点 (IndustryTradeClient.StockManage.Report.CheckGoodsListForm / CheckGoodsListAction; opened by CheckGoodsListMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnUpdate" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnDraft" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
