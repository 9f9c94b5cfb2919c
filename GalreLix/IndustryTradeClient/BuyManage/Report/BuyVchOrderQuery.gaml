<?xml version="1.0" encoding="utf-8"?>
<!-- 采购订单查询 (IndustryTradeClient.BuyManage.Report.BuyVchOrderQueryForm / BuyVchOrderQueryAction; opened by BuyVchOrderQueryMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnView" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnPause" />
  <CMToolButton Name="btnResume" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
    <XWBaseInfoColumn DataField="bvtypeid" />
  </CMXWGrid>
</Form>
