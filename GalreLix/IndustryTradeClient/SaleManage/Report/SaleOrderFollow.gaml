<?xml version="1.0" encoding="utf-8"?>
<!-- 销售订单跟踪表 (IndustryTradeClient.SaleManage.Report.SaleOrderFollowForm / SaleOrderFollowAction; opened by SaleOrderFollowQueryMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <Label Name="lblname" />
  <CMGridOperationTools Name="GridOperation" />
  <TreeView Name="tvParRec" />
  <PageControl Name="pgMain" />
  <TabPage Name="sale" />
  <VBlock Name="vExec" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <TabPage Name="bills" />
  <CMXWGrid Name="detailGrid1" />
  <CMXWGrid Name="detailGrid2" />
</Form>
