<?xml version="1.0" encoding="utf-8"?>
<!-- 项目科目账 (IndustryTradeClient.FAManage.Report.AssReport.MtypeReport.MtypeAtypeBalanceForm / MtypeAtypeBalanceAction; opened by MtypeAtypeBalanceMenu; the service gives queryParams, dataSource) -->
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
  <XWSelectorEdit Name="edtMtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
