<?xml version="1.0" encoding="utf-8"?>
<!-- 单位商品流水账 (IndustryTradeClient.ReportManage.Report.WaterAccountForm / WaterAccountAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
