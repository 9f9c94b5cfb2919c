<?xml version="1.0" encoding="utf-8"?>
<!-- 销售报价单查询 (IndustryTradeClient.SaleManage.Report.BillSaleQueryForm / BillSaleQueryAction; opened by BillSaleOfferQueryMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnViewBillClick" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnPauseDelete" />
  <CMToolButton Name="btnBackDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
    <XWBaseInfoColumn DataField="btypeid" />
  </CMXWGrid>
</Form>
