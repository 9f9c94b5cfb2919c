<?xml version="1.0" encoding="utf-8"?>
<!-- 科目客户明细账 (IndustryTradeClient.FAManage.Report.AssReport.CustomerReport.AtypeCustomerDetailForm / AtypeCustomerDetailAction; opened by its own page; the service gives queryParams, dataSource) -->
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
  <XWSelectorEdit Name="edtAtype" />
  <DropDownEdit Name="ddeMode" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
