<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产变更 (IndustryTradeClient.PAManage.BusinessManage.FixedAssetChangeForm / FixedAssetChangeAction; opened by FixedAssetChangeMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnUpdate" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="chkSelect" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
