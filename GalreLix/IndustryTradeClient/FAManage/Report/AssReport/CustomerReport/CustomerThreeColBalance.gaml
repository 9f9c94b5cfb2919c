<?xml version="1.0" encoding="utf-8"?>
<!-- 客户三栏账 (IndustryTradeClient.FAManage.Report.AssReport.CustomerReport.CustomerThreeColBalanceForm / CustomerThreeColBalanceAction; opened by CustomerThreeColBalanceMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetail" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <XWSelectorEdit Name="edtBtype" />
  <XWSelectorEdit Name="edtAtype" />
  <DropDownEdit Name="ddeMode" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
