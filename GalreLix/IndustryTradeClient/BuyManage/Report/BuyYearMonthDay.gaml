<?xml version="1.0" encoding="utf-8"?>
<!-- 采购趋势表 (IndustryTradeClient.BuyManage.Report.BuyYearMonthDayForm / BuyYearMonthDayAction; BuyYearMonthDayMenu opens it, and the page itself at the next level; the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPre" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbltitle" />
  <Label Name="lblQueryDate" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="year" Caption="年" />
    <TextColumn DataField="month" Caption="月" />
    <TextColumn DataField="date" Caption="日期" />
  </CMXWGrid>
</Form>
