<?xml version="1.0" encoding="utf-8"?>
<!-- 客户多栏账 (IndustryTradeClient.FAManage.Report.AssReport.CustomerReport.CustomerMutilColBalanceForm / CustomerMutilColBalanceAction; opened by CustomerMutilColBalanceMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <XWSelectorEdit Name="edtCustomer" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
