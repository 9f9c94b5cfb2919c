<?xml version="1.0" encoding="utf-8"?>
<!-- 科目余额表 (IndustryTradeClient.FAManage.Report.AtypeBalanceForm / AtypeBalanceAction; opened by AtypeBalanceMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetail" />
  <CMToolMenuButton Name="btnLinkQuery" />
  <PopupMenu Name="meLinkQuery">
    <MenuItem Name="miBCtype" />
    <MenuItem Name="miBStype" />
    <MenuItem Name="miMtype" />
    <MenuItem Name="miDtype" />
    <MenuItem Name="miEtype" />
  </PopupMenu>
  <CMToolButton Name="btnMonth" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lblTitle" />
  <DropDownEdit Name="ddeMode" />
  <Label Name="lblMonth" />
  <CMXWGrid Name="MainGrid">
    <TextColumn DataField="Jini" />
    <TextColumn DataField="JPeriodDebit" />
    <TextColumn DataField="JPeriodLend" />
    <TextColumn DataField="JYearDebit" />
    <TextColumn DataField="JYearLend" />
    <TextColumn DataField="JBalance" />
    <TextColumn DataField="SiniQty" />
    <TextColumn DataField="SiniPrice" />
    <TextColumn DataField="SiniTotal" />
    <TextColumn DataField="SPeriodDebitQty" />
    <TextColumn DataField="SPeriodDebitTotal" />
    <TextColumn DataField="SPeriodLendQty" />
    <TextColumn DataField="SPeriodLendTotal" />
    <TextColumn DataField="SYearDebitQty" />
    <TextColumn DataField="SYearDebitTotal" />
    <TextColumn DataField="SYearLendQty" />
    <TextColumn DataField="SYearLendTotal" />
    <TextColumn DataField="SQty" />
    <TextColumn DataField="SPrice" />
    <TextColumn DataField="SBalance" />
    <TextColumn DataField="Currency" />
    <TextColumn DataField="WiniOutMoney" />
    <TextColumn DataField="WiniTotal" />
    <TextColumn DataField="WPeriodDebitOutMoney" />
    <TextColumn DataField="WPeriodDebitTotal" />
    <TextColumn DataField="WPeriodLendOutMoney" />
    <TextColumn DataField="WPeriodLendTotal" />
    <TextColumn DataField="WYearDebitOutMoney" />
    <TextColumn DataField="WYearDebitTotal" />
    <TextColumn DataField="WYearLendOutMoney" />
    <TextColumn DataField="WYearLendTotal" />
    <TextColumn DataField="WOutMoney" />
    <TextColumn DataField="WBalance" />
  </CMXWGrid>
</Form>
