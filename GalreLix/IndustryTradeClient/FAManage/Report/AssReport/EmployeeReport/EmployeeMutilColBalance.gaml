<?xml version="1.0" encoding="utf-8"?>
<!-- 职员多栏账 (IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport.EmployeeMutilColBalanceForm / EmployeeMutilColBalanceAction; opened by EmployeeMutilColBalanceMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <XWSelectorEdit Name="edtEtype" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
