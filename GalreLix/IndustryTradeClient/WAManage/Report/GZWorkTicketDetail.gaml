<?xml version="1.0" encoding="utf-8"?>
<!-- 工票工资明细表 (IndustryTradeClient.WAManage.Report.GZWorkTicketDetailForm / GZWorkTicketDetailAction; opened by GZWorkTicketDetailMenu, GZWorkTicketGatherListAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnViewBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
