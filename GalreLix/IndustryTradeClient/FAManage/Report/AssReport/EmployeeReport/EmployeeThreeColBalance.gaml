<?xml version="1.0" encoding="utf-8"?>
<!-- 职员三栏账 (IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport.EmployeeThreeColBalanceForm / EmployeeThreeColBalanceAction; opened by EmployeeThreeColBalanceMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetail" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <DropDownEdit Name="ddeMode" />
  <XWSelectorEdit Name="edtEtype" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
