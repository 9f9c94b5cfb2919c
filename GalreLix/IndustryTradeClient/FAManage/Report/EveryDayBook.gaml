<?xml version="1.0" encoding="utf-8"?>
<!-- 日记账 (IndustryTradeClient.FAManage.Report.EveryDayBookForm / EveryDayBookAction; opened by EveryDayBookMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnViewVoucher" />
  <CMToolButton Name="btnSummart" />
  <CMToolButton Name="btnAccount" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="unaccount" />
  <Label Name="accounted" />
  <XWSelectorEdit Name="atype" />
  <DropDownEdit Name="Crash" />
  <Label Name="blank" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <XWNumberColumn Name="xWNumberColumn3" />
    <XWNumberColumn Name="xWNumberColumn4" />
    <XWNumberColumn Name="xWNumberColumn5" />
    <XWNumberColumn Name="xWNumberColumn6" />
    <XWNumberColumn Name="xWNumberColumn7" />
    <XWNumberColumn Name="xWNumberColumn8" />
    <XWNumberColumn Name="xWNumberColumn9" />
    <TextColumn DataField="ColumnOpposite" />
    <TextColumn DataField="columnDebit" />
    <TextColumn DataField="columnLend" />
    <TextColumn DataField="columnTotal" />
    <TextColumn DataField="checkwaibiname" />
    <TextColumn DataField="wrate" />
    <TextColumn DataField="columnDebitTotal_f" />
    <TextColumn DataField="columnDebitTotal" />
    <TextColumn DataField="columnLendTotal_f" />
    <TextColumn DataField="columnLendTotal" />
    <TextColumn DataField="columnEndTotal_f" />
    <TextColumn DataField="columnEndTotal" />
  </CMXWGrid>
</Form>
