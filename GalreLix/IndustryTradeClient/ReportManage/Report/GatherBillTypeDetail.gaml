<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.ReportManage.Report.GatherBillTypeDetailForm / GatherBillTypeDetailAction; opened by GatherBillTypeAction, GatherBillTypeListAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="freedom10" />
    <XWBaseInfoColumn DataField="bvtypeid" />
  </CMXWGrid>
</Form>
