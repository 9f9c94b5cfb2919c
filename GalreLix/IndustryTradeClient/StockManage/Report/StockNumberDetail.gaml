<?xml version="1.0" encoding="utf-8"?>
<!-- 实物商品数量分析表 (IndustryTradeClient.StockManage.Report.StockNumberDetailForm / StockNumberDetailAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
