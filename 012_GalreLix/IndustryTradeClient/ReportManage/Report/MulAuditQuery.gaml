<?xml version="1.0" encoding="utf-8"?>
<!-- 单据审核查询 (IndustryTradeClient.ReportManage.Report.MulAuditQueryForm / MulAuditQueryAction; opened by MulAuditQueryMenu, MonthFinalSettleAccountsAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
