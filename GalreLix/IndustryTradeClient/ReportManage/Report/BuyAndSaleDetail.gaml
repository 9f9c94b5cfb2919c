<?xml version="1.0" encoding="utf-8"?>
<!-- 业务明细查询 (IndustryTradeClient.ReportManage.Report.BuyAndSaleDetailForm / BuyAndSaleDetailAction; opened by BuyAndSaleDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="freedom10" />
    <XWBaseInfoColumn DataField="etypeid" />
    <XWBaseInfoColumn DataField="vtypeid" />
  </CMXWGrid>
</Form>
