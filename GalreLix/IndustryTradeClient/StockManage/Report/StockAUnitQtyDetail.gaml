<?xml version="1.0" encoding="utf-8"?>
<!-- 库存数量明细表 (IndustryTradeClient.StockManage.Report.StockAUnitQtyDetailForm / StockAUnitQtyDetailAction; the stock quantity detail menu, GoodsStocksBalanceAction and StocksGoodsInfQryAction open it, the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="title" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="ptypeid" />
  </CMXWGrid>
  <PopupMenu Name="menu_grid" />
</Form>
