<?xml version="1.0" encoding="utf-8"?>
<!-- 系统日志 (IndustryTradeClient.SysMaintainManage.Report.SysEventLogForm / SysEventLogAction; opened by SysEventLogMenu; the service gives dataSource) -->
<Form>
  <HiddenField Name="hfExport" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnExport" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
