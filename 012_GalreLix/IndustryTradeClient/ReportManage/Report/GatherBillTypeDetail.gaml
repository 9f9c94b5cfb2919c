<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.ReportManage.Report.GatherBillTypeDetailForm / GatherBillTypeDetailAction; opened by runs, check, display; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="freedom10" />
    <XWBaseInfoColumn DataField="bvtypeid" />
  </CMXWGrid>
  <CMToolPrintButton Name="btnPrint" />
</Form>
