<?xml version="1.0" encoding="utf-8"?>
<!-- 单位商品流水账 (IndustryTradeClient.ReportManage.Report.WaterAccountForm / WaterAccountAction; opened by WaterAccountAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
  <CMToolPrintButton Name="btnPrint" />
</Form>
