<?xml version="1.0" encoding="utf-8"?>
<!-- 外销货物收入明细表 (IndustryTradeClient.SaleManage.Report.ETypeSaleDetailForm / ETypeSaleDetailAction; opened by its own page; the service gives dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
</Form>
