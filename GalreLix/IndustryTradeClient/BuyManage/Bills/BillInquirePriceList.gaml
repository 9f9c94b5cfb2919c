<?xml version="1.0" encoding="utf-8"?>
<!-- 询价表 (IndustryTradeClient.BuyManage.Bills.BillInquirePriceListForm / BillInquirePriceListAction; opened by BillInquirePriceListMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnTidy" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
</Form>
