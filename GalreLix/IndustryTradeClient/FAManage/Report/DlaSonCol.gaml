<?xml version="1.0" encoding="utf-8"?>
<!-- 多栏账 (IndustryTradeClient.FAManage.Report.DlaSonColForm / DlaSonColAction; opened by DlanSonColMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnSummary" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="unaccount" />
  <Label Name="accounted" />
  <DropDownEdit Name="ddeMode" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" />
</Form>
