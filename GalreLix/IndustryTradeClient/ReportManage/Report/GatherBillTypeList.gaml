<?xml version="1.0" encoding="utf-8"?>
<!-- 单据统计列表 (IndustryTradeClient.ReportManage.Report.GatherBillTypeListForm / GatherBillTypeListAction; opened by GatherBillTypeAction's list button) -->
<Form Title="${Title}">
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
</Form>
