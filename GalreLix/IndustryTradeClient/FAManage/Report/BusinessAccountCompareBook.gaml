<?xml version="1.0" encoding="utf-8"?>
<!-- “业务-账务”对照表 (IndustryTradeClient.FAManage.Report.BusinessAccountCompareBookForm / BusinessAccountCompareBookAction; opened by BusinessAccountComapareMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <CheckBox Name="chkIsShow" />
  <Label Name="lblBeginPeriod" />
  <Label Name="lblEndPeriod" />
  <CMXWGrid Name="grid" />
</Form>
