<?xml version="1.0" encoding="utf-8"?>
<!-- 往来单位票流报表 (IndustryTradeClient.ReportManage.Report.BillStockDetailForm / BillStockDetailAction; opened by BillDetailQueryAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="exp1" />
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
