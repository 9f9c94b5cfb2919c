<?xml version="1.0" encoding="utf-8"?>
<!-- 银行对账 (IndustryTradeClient.GeneralManage.BusinessManage.BankCheckForm / BankCheckAction) -->
<Form>
  <HiddenField Name="queryParams" />
  <HiddenField Name="retRecords" />
  <HiddenField Name="autoCheckCond" />
  <CMReportAction Name="printAction" />
  <CMToolPrintButton Name="btnPrint" />
  <CMToolButton Name="btnCheckCond" />
  <CMToolButton Name="btnManuCheck" />
  <CMToolButton Name="btnAutoCheck" />
  <CMToolButton Name="btnCancelCheck" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <XWSelectorEdit Name="atypeid" />
  <DateEdit Name="checkdate" />
  <CheckBox Name="includechecked" />
  <CMXWGrid Name="DailyGrid" />
  <CMXWGrid Name="CheckGrid" />
</Form>
