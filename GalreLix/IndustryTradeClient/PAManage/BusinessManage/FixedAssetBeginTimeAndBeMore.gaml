<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产增加 (IndustryTradeClient.PAManage.BusinessManage.FixedAssetBeginTimeAndBeMoreForm / FixedAssetBeginTimeAndBeMoreAction; opened by FixedAssetBeMoreMenu, FixedAssetBeginMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnUpdate" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="stagename" />
  </CMXWGrid>
</Form>
