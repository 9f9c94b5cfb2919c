<?xml version="1.0" encoding="utf-8"?>
<!-- 项目三栏账 (IndustryTradeClient.FAManage.Report.AssReport.MtypeReport.MtypeThreeColBalanceForm / MtypeThreeColBalanceAction; opened by MtypeThreeColBalanceMenu; the service gives queryParams, dataSource) -->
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
  <XWSelectorEdit Name="edtMtype" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
