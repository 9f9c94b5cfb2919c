<?xml version="1.0" encoding="utf-8"?>
<!-- 销售报价明细表 (IndustryTradeClient.SaleManage.Report.BillSaleDetailForm / BillSaleDetailAction; opened by BillSaleOfferDetailMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnViewBillClick" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="freedom01" />
    <TextColumn DataField="freedom02" />
    <TextColumn DataField="freedom03" />
    <TextColumn DataField="freedom04" />
    <TextColumn DataField="freedom05" />
    <XWBaseInfoColumn DataField="etypeid" />
    <XWBaseInfoColumn DataField="btypeid" />
  </CMXWGrid>
</Form>
