<?xml version="1.0" encoding="utf-8"?>
<!-- 超期应付款 (IndustryTradeClient.CAManage.Report.ExtendedAPForm / ExtendedAPAction; opened by ExtendedAPMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnCancelAlarm" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="cbkDuizhang" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
