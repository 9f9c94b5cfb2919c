<?xml version="1.0" encoding="utf-8"?>
<!-- 订单汇总表 (IndustryTradeClient.SaleManage.Report.VchOrderStatForm / VchOrderStatAction; the sale and purchase order menus open it, the report service gives queryParams, FormCaption and dataSource) -->
<Form Title="${FormCaption}">
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnGatherByPType" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="ckAbeyantOrder" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <PopupMenu Name="menu_grid" />
</Form>
