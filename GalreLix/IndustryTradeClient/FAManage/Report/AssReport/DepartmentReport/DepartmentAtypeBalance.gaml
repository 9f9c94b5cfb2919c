<?xml version="1.0" encoding="utf-8"?>
<!-- 部门科目账 (IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport.DepartmentAtypeBalanceForm / DepartmentAtypeBalanceAction; opened by DepartmentAtypeBalanceMenu; the service gives queryParams, dataSource) -->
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
  <XWSelectorEdit Name="edtDtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
