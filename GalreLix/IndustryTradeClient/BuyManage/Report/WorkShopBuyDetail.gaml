<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BuyManage.Report.WorkShopBuyDetailForm / WorkShopBuyDetailAction; opened by KtypeStockBuyDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="lblname" />
</Form>
