<?xml version="1.0" encoding="utf-8"?>
<!-- 生产模板 (IndustryTradeClient.StockManage.Report.ProduceModelForm / ProduceModelAction; opened by ProduceModelMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnModelOrder" />
  <CMToolButton Name="btnStockSuit" />
  <CMToolButton Name="btnMaterialShortCalc" />
  <CMToolButton Name="btnAddNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
