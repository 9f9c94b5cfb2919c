<?xml version="1.0" encoding="utf-8"?>
<!-- 序时簿 (IndustryTradeClient.FAManage.Report.TallyBookForm / TallyBookAction; opened by TallyBookMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnViewVoucher" />
  <CMToolButton Name="btnSummart" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="unaccount" />
  <Label Name="accounted" />
  <CMCheckBox Name="chkSortVoucherType" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="checkwaibiname" />
    <TextColumn DataField="endoutmoney" />
    <TextColumn DataField="endtotal" />
    <TextColumn DataField="wdebittotal" />
    <TextColumn DataField="debittotal" />
    <TextColumn DataField="wlendtotal" />
    <TextColumn DataField="lendtotal" />
    <TextColumn DataField="direction" />
    <TextColumn DataField="endqty" />
    <TextColumn DataField="wrate" />
  </CMXWGrid>
</Form>
