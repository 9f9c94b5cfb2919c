<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产减值准备 (IndustryTradeClient.PAManage.Report.FixedAssetPrepareDevalueForm / FixedAssetPrepareDevalueAction; opened by FixedAssetPrepareDevalueMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnUpdate" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
