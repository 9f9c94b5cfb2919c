<?xml version="1.0" encoding="utf-8"?>
<!-- 借款单明细表 (IndustryTradeClient.CAManage.Report.BorrowMoneyDetailForm / BorrowMoneyDetailAction; the borrowing detail menu opens it, the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CheckBox Name="ShowPro" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
