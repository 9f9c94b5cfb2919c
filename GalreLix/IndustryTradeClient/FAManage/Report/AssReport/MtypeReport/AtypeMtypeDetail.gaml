<?xml version="1.0" encoding="utf-8"?>
<!-- 往来科目余额表明细账 (IndustryTradeClient.FAManage.Report.AssReport.MtypeReport.AtypeMtypeDetailForm / AtypeMtypeDetailAction; opened by its own page; the service gives queryParams, dataSource) -->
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
