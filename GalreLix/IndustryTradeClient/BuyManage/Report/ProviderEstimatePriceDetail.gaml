<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商估价入库明细表 (IndustryTradeClient.BuyManage.Report.ProviderEstimatePriceDetailForm / ProviderEstimatePriceDetailAction; opened by StypeEstimatePriceDetailMenu, ProviderEstimatePriceGatherAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
