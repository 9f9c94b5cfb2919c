<?xml version="1.0" encoding="utf-8"?>
<!-- 单据审核查询 (IndustryTradeClient.ReportManage.Report.MulAuditQueryForm / MulAuditQueryAction; opened by MulAuditQueryMenu, MonthFinalSettleAccountsAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
