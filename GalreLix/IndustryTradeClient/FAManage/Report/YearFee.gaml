<?xml version="1.0" encoding="utf-8"?>
<!-- 年度损益统计 (IndustryTradeClient.FAManage.Report.YearFeeForm / YearFeeAction; opened by YearFeeMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPre" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" />
</Form>
