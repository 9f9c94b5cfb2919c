<?xml version="1.0" encoding="utf-8"?>
<!-- 存货开票查询 (IndustryTradeClient.ReportManage.Report.InvoicePtypeForm / InvoicePtypeAction; opened by InvoicePtypeMenu) -->
<Form Title="存货开票查询">
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <PopupMenu Name="menu_grid" />
</Form>
