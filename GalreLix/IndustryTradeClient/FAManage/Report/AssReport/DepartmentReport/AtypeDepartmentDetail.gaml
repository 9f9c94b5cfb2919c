<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport.AtypeDepartmentDetailForm / AtypeDepartmentDetailAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnSummary" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="unaccount" />
  <Label Name="accounted" />
  <DropDownEdit Name="ddeMode" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
