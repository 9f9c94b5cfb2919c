<?xml version="1.0" encoding="utf-8"?>
<!-- 界面行动控制 (IndustryTradeClient.SaleManage.Report.DTypeSaleDetailForm / DTypeSaleDetailAction; opened by its own page; the service gives dataSource) -->
<Form>
  <Label Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
</Form>
