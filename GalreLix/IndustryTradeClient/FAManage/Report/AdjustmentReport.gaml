<?xml version="1.0" encoding="utf-8"?>
<!-- 调汇记录表 (IndustryTradeClient.FAManage.Report.AdjustmentReportForm / AdjustmentReportAction; opened by AdjustmengReportMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
