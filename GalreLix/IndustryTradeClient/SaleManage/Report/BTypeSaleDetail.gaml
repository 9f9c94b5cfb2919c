<?xml version="1.0" encoding="utf-8"?>
<!-- 客户销售明细表 (IndustryTradeClient.SaleManage.Report.BTypeSaleDetailForm / BTypeSaleDetailAction; opened by its own page; the service gives dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
</Form>
