<?xml version="1.0" encoding="utf-8"?>
<!-- 现金流量代码设置 (IndustryTradeClient.FAManage.Report.EMoneyStreamTypeForm / EMoneyStreamTypeAction; opened by EMoneyStreamTypeMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnClassed" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
