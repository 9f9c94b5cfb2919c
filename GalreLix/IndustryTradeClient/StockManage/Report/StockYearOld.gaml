<?xml version="1.0" encoding="utf-8"?>
<!-- 存货库龄分析表 (IndustryTradeClient.StockManage.Report.StockYearOldForm / StockYearOldAction; opened by StockYearOldMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetail" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="date" />
    <TextColumn DataField="price" />
    <TextColumn DataField="total" />
  </CMXWGrid>
</Form>
