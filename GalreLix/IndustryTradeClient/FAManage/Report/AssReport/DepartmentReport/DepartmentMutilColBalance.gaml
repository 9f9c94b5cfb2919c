<?xml version="1.0" encoding="utf-8"?>
<!-- 部门多栏账 (IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport.DepartmentMutilColBalanceForm / DepartmentMutilColBalanceAction; opened by DepartmentMutilColBalanceMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <XWSelectorEdit Name="edtDtype" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
