<?xml version="1.0" encoding="utf-8"?>
<!-- 总分类账 (IndustryTradeClient.FAManage.Report.ClassCountForm / ClassCountAction) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPrior" />
  <CMToolButton Name="btnNext" />
  <CMToolButton Name="btnViewDetail" />
  <CMToolMenuButton Name="btnLinkQuery" />
  <PopupMenu Name="meLinkQuery">
    <MenuItem Name="miBCtype" />
    <MenuItem Name="miBStype" />
    <MenuItem Name="miMtype" />
    <MenuItem Name="miDtype" />
    <MenuItem Name="miEtype" />
  </PopupMenu>
  <CMToolButton Name="btnMonthCompare" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="Crash" />
  <Label Name="lblQueryCondtion" />
  <CMXWGrid Name="grid">
    <TextColumn DataField="ForeignName" />
    <XWNumberColumn Name="xWNumberColumn1" DataField="ColumnDebit" />
    <XWNumberColumn Name="xWNumberColumn2" DataField="ColumnDebitQty" />
    <XWNumberColumn Name="xWNumberColumn3" DataField="ColumnDebitTotal_f" />
    <XWNumberColumn Name="xWNumberColumn4" DataField="ColumnDebitTotal" />
    <XWNumberColumn Name="xWNumberColumn5" DataField="ColumnDebitTotal_s" />
    <XWNumberColumn Name="xWNumberColumn6" DataField="ColumnLend" />
    <XWNumberColumn Name="xWNumberColumn7" DataField="ColumnLendQty" />
    <XWNumberColumn Name="xWNumberColumn8" DataField="ColumnLendTotal_f" />
    <XWNumberColumn Name="xWNumberColumn9" DataField="ColumnLendTotal" />
    <XWNumberColumn Name="xWNumberColumn10" DataField="ColumnLendTotal_s" />
    <XWNumberColumn Name="xWNumberColumn11" DataField="ColumnTotal" />
    <XWNumberColumn Name="xWNumberColumn12" DataField="ColumnEndQty" />
    <XWNumberColumn Name="xWNumberColumn13" DataField="ColumnEndPrice" />
    <XWNumberColumn Name="xWNumberColumn14" DataField="ColumnEndTotal_f" />
    <XWNumberColumn Name="xWNumberColumn15" DataField="ColumnEndTotal" />
    <XWNumberColumn Name="xWNumberColumn16" DataField="ColumnEndTotal_s" />
  </CMXWGrid>
</Form>
