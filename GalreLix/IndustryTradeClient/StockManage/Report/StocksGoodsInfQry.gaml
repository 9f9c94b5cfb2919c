<?xml version="1.0" encoding="utf-8"?>
<!-- 存货库存查询 (IndustryTradeClient.StockManage.Report.StocksGoodsInfQryForm / StocksGoodsInfQryAction; the stock query menu opens it, the report service gives queryParams, Title, tvDataSource, dataSource and dataSource2) -->
<Form Title="${Title}">
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolBar Name="toolBar">
    <CMToolPrintButton Name="btnPrint" />
    <CMToolButton Name="btnQueryCond" />
    <CMToolButton Name="btnRefresh" />
    <CMToolButton Name="btnPreLevel" />
    <CMToolButton Name="btnDetailView" />
    <CMToolButton Name="btnListView" />
    <CMToolButton Name="btnHelp" />
    <CMToolButton Name="btnClose" />
  </CMToolBar>
  <CMReportAction Name="printAction" />
  <CMTitleLable Name="frmTitle" Text="${Title}" />
  <CheckBox Name="chkGroupByGoods" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <TreeView Name="tvParRec" DataSource="${tvDataSource}" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMXWGrid Name="grid2" PagerDataSource="${dataSource2}" />
  <PopupMenu Name="menu_grid" />
  <PopupMenu Name="menu_grid2" />
</Form>
