<?xml version="1.0" encoding="utf-8"?>
<!-- 销售明细表SaleDetail (IndustryTradeClient.SaleManage.Report.KTypeSaleDetailForm / KTypeSaleDetailAction; opened by its own page; the service gives dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
</Form>
