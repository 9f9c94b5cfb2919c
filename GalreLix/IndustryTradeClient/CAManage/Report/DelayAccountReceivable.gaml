<?xml version="1.0" encoding="utf-8"?>
<!-- 超期应收款 (IndustryTradeClient.CAManage.Report.DelayAccountReceivableForm / DelayAccountReceivableAction; opened by DelayAccountReceivableMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CheckBox Name="cbkDuizhang" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnCancelAlarm" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
