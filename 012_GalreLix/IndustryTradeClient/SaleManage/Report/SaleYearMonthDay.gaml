<?xml version="1.0" encoding="utf-8"?>
<!-- 销售趋势表 (IndustryTradeClient.SaleManage.Report.SaleYearMonthDayForm / SaleYearMonthDayAction; opened by SaleYearMonthDayMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="perioddisplay" />
    <TextColumn DataField="date" />
    <TextColumn DataField="number" />
  </CMXWGrid>
  <CMToolPrintButton Name="btnPrint" />
</Form>
