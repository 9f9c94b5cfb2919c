<?xml version="1.0" encoding="utf-8"?>
<!-- 序列号流转表 (IndustryTradeClient.StockManage.Report.SerialNumRoamForm / SerialNumRoamAction; opened by SerialNumRoamMenu, SerialNumDetailAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
