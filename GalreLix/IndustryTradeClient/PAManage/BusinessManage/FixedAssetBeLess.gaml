<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产减少 (IndustryTradeClient.PAManage.BusinessManage.FixedAssetBeLessForm / FixedAssetBeLessAction; opened by FixedAssetBeLessMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnUpdate" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="ClearDate" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
