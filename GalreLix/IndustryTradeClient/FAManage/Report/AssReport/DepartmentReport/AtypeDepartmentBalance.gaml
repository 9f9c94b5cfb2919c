<?xml version="1.0" encoding="utf-8"?>
<!-- 科目部门账 (IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport.AtypeDepartmentBalanceForm / AtypeDepartmentBalanceAction; opened by AtypeDepartmentBalanceMenu; the service gives queryParams, dataSource) -->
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
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
