<?xml version="1.0" encoding="utf-8"?>
<!-- 请购单查询 (IndustryTradeClient.BuyManage.Report.PleaseBuyDetailForm / PleaseBuyDetailAction; opened by PleaseBuyDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
    <XWBaseInfoColumn DataField="etypeid2" />
  </CMXWGrid>
</Form>
