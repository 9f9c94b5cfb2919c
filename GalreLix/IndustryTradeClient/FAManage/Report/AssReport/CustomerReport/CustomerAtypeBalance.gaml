<?xml version="1.0" encoding="utf-8"?>
<!-- 客户科目账 (IndustryTradeClient.FAManage.Report.AssReport.CustomerReport.CustomerAtypeBalanceForm / CustomerAtypeBalanceAction; opened by CustomerAtypeBalanceMenu; the service gives queryParams, dataSource) -->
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
  <CheckBox Name="chkFilterZero" />
  <DropDownEdit Name="ddeMode" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
