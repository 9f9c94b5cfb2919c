<?xml version="1.0" encoding="utf-8"?>
<!-- 业务明细查询 (IndustryTradeClient.ReportManage.Report.BuyAndSaleDetailForm / BuyAndSaleDetailAction; opened by BuyAndSaleDetailMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="freedom10" />
    <XWBaseInfoColumn DataField="etypeid" />
    <XWBaseInfoColumn DataField="vtypeid" />
  </CMXWGrid>
  <CMToolPrintButton Name="btnPrint" />
</Form>
