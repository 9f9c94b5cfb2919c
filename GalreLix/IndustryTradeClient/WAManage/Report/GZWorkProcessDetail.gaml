<?xml version="1.0" encoding="utf-8"?>
<!-- 工序统计表 (IndustryTradeClient.WAManage.Report.GZWorkProcessDetailForm / GZWorkProcessDetailAction; opened by GZWorkProcessDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
