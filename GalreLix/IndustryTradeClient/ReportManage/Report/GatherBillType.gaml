<?xml version="1.0" encoding="utf-8"?>
<!-- 单据统计 (IndustryTradeClient.ReportManage.Report.GatherBillTypeForm / GatherBillTypeAction; opened by GatherBillTypeMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <DropDownEdit Name="ddlselection" />
</Form>
