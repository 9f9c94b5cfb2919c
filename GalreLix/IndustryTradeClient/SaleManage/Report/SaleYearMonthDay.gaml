<?xml version="1.0" encoding="utf-8"?>
<!-- 销售趋势表 (IndustryTradeClient.SaleManage.Report.SaleYearMonthDayForm / SaleYearMonthDayAction; opened by SaleYearMonthDayMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="perioddisplay" />
    <TextColumn DataField="date" />
    <TextColumn DataField="number" />
  </CMXWGrid>
</Form>
