<?xml version="1.0" encoding="utf-8"?>
<!-- 现金流量数据准备 (IndustryTradeClient.FAManage.Report.MoneyStreamReadyForm / MoneyStreamReadyAction; opened by MoneyStreamReadyMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnLock" />
  <CMToolButton Name="btnMoneyStream" />
  <CMToolButton Name="btnView" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblUnConductVoucherColor" />
  <Label Name="lblUnConductVoucher" />
  <Label Name="lblConductVoucherColor" />
  <Label Name="lblConductVoucher" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMXWGrid Name="DetailGrid" />
</Form>
