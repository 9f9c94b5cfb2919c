<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.ReportManage.Report.GatherBillTypeDetailForm / GatherBillTypeDetailAction; opened by runs, check, display; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="freedom10" />
  </CMXWGrid>
</Form>
