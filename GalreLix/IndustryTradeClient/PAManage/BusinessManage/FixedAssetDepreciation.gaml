<?xml version="1.0" encoding="utf-8"?>
<!-- 计提折旧 (IndustryTradeClient.PAManage.BusinessManage.FixedAssetDepreciationForm / FixedAssetDepreciationAction; opened by FixedAssetDepreciationMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSee" />
  <CMToolButton Name="btnChoseAll" />
  <CMToolButton Name="btnDepreciation" />
  <CMToolButton Name="btnNoDepreciation" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
