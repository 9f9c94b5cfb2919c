<?xml version="1.0" encoding="utf-8"?>
<!-- 智能补货 (IndustryTradeClient.BuyManage.Report.BuyAdviceForm / BuyAdviceAction; opened by BuyAdviceMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDraft" />
  <CMToolButton Name="btnBillConf" />
  <CMToolButton Name="btnInPrice" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <TextColumn DataField="configqty" />
    <TextColumn DataField="price" />
  </CMXWGrid>
</Form>
