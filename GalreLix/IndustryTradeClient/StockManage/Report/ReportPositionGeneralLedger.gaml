<?xml version="1.0" encoding="utf-8"?>
<!-- 货位总账 (IndustryTradeClient.StockManage.Report.ReportPositionGeneralLedgerForm / ReportPositionGeneralLedgerAction; opened by PositionGeneralLedgerMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
