<?xml version="1.0" encoding="utf-8"?>
<!-- 存货估价入库明细表 (IndustryTradeClient.BuyManage.Report.PTypeEstimatePriceDetailForm / PTypeEstimatePriceDetailAction; opened by PtypeEstimatePriceDetailMenu, StockEstimatePriceGatherAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
