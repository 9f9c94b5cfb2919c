<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库明细表 (IndustryTradeClient.StockManage.Report.GoodsStocksDetailForm / GoodsStocksDetailAction; opened by GoodsStocksDetailMenu, GoodsStocksFactStateAction, ReportPositionGeneralLedgerAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
