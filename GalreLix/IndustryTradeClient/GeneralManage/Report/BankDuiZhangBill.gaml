<?xml version="1.0" encoding="utf-8"?>
<!-- 银行对账单 (IndustryTradeClient.GeneralManage.Report.BankDuiZhangBillForm / BankDuiZhangBillAction; opened by BankDuiZhangBillMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="balancetotal" />
  </CMXWGrid>
</Form>
