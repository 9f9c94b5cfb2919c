<?xml version="1.0" encoding="utf-8"?>
<!-- 请购单明细表 (IndustryTradeClient.BuyManage.Report.PleaseBuyReportForm / PleaseBuyReportAction; opened by PleaseBuyReportMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
    <XWBaseInfoColumn DataField="etypeid2" />
  </CMXWGrid>
</Form>
