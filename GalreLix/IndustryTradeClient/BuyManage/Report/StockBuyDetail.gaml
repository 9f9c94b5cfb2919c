<?xml version="1.0" encoding="utf-8"?>
<!-- 采购明细表 (IndustryTradeClient.BuyManage.Report.StockBuyDetailForm / StockBuyDetailAction; opened by PtypeStockBuyDetailMenu, BTypeBuyGatherAction, WorkShopBuyGatherAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="lblname" />
</Form>
