<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.Report.CheckGoodsQtyNewForm / CheckGoodsQtyNewAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <HiddenField Name="retRecords" />
  <HiddenField Name="kfullname" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnImportStockQty" />
  <CMToolButton Name="btnPtypeOther" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnBuildDraftAndLoad" />
  <PopupMenu Name="pmBuildDraftAndLoad">
    <MenuItem Name="meBuildDraftAndLoad" />
    <MenuItem Name="meBuildDraft" />
  </PopupMenu>
  <CMToolButton Name="btnCheckMachine" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <TextColumn Name="textColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <TextColumn Name="textColumn2" />
    <TextColumn Name="textColumn3" />
    <DateColumn Name="dateColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <XWSelectorColumn Name="xWSelectorColumn3" />
    <XWSelectorColumn Name="xWSelectorColumn4" />
    <SelectorColumn Name="selectorColumn3" />
    <SelectorColumn Name="selectorColumn4" />
  </CMXWGrid>
  <XWSelectorEdit Name="edteType1" />
  <XWSelectorEdit Name="edteType2" />
  <DateEdit Name="date" />
  <TextEdit Name="comment" />
</Form>
