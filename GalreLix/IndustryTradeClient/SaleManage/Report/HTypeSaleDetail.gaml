<?xml version="1.0" encoding="utf-8"?>
<!-- 销售明细表页面 (IndustryTradeClient.SaleManage.Report.HTypeSaleDetailForm / HTypeSaleDetailAction; opened by its own page; the service gives dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMXWGrid Name="gridGather" />
  <CheckBox Name="cklMode" />
  <CMToolButton Name="btnView" />
  <CMReportAction Name="printAction" />
</Form>
