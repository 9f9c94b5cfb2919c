<?xml version="1.0" encoding="utf-8"?>
<!-- 序列号余额表 (IndustryTradeClient.StockManage.Report.SerialNumDetailForm / SerialNumDetailAction; opened by SerialNumDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
