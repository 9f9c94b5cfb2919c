<?xml version="1.0" encoding="utf-8"?>
<!-- 期初单据查询 (IndustryTradeClient.ReportManage.Report.IniBillsSerachForm / IniBillsSerachAction; opened by IniBillsSearchMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
