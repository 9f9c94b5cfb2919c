<?xml version="1.0" encoding="utf-8"?>
<!-- 会计对账 (IndustryTradeClient.GeneralManage.BusinessManage.AccountantCheckForm / AccountantCheckAction; opened by AccountantCheckMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnCheckCond" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
