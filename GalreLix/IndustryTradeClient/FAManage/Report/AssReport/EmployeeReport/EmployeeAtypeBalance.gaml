<?xml version="1.0" encoding="utf-8"?>
<!-- 职员科目账 (IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport.EmployeeAtypeBalanceForm / EmployeeAtypeBalanceAction; opened by EmployeeAtypeBalanceMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetail" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="chkFilterZero" />
  <DropDownEdit Name="ddeMode" />
  <XWSelectorEdit Name="edtEtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
