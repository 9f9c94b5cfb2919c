<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.PAManage.Report.FixedAssetChangeHistroyForm / FixedAssetChangeHistroyAction; opened by FixedAssetChangeAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnPZ" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
