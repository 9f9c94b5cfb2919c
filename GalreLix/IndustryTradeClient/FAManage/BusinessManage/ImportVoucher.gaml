<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证引入 (IndustryTradeClient.FAManage.BusinessManage.ImportVoucherForm / ImportVoucherAction; opened by ImportVoucherMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="gbtnAllSelect" />
  <CMToolButton Name="gbtnAllCancel" />
  <CMToolButton Name="gbtnUnite" />
  <CMToolButton Name="gbtnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="gbtnInput" />
  <CMToolButton Name="gbtnBill" />
  <CMToolButton Name="gbtHelp" />
  <CMToolButton Name="gbtnClose" />
  <CMTitleLable Name="lbTitle" />
  <CheckBox Name="chkFilterRed" />
  <DateEdit Name="lbdCreate" />
  <CheckBox Name="gcbBack" />
  <Label Name="lblRecordCount" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="MainGrid">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
</Form>
