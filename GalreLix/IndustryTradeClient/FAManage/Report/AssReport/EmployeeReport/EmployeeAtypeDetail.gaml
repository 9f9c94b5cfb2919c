<?xml version="1.0" encoding="utf-8"?>
<!-- 会计科目所属的职员发生额余额表 (IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport.EmployeeAtypeDetailForm / EmployeeAtypeDetailAction; opened by its own page; the service gives queryParams, dataSource) -->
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
  <XWSelectorEdit Name="edtEtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
