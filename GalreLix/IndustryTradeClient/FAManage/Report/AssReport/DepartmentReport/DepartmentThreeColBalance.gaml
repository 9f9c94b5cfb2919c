<?xml version="1.0" encoding="utf-8"?>
<!-- 部门三栏账 (IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport.DepartmentThreeColBalanceForm / DepartmentThreeColBalanceAction; opened by DepartmentThreeColBalanceMenu; the service gives queryParams, dataSource) -->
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
  <XWSelectorEdit Name="edtDtype" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
