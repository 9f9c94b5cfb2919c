<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.Report.ModelOrderInfoForm / ModelOrderInfoAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
