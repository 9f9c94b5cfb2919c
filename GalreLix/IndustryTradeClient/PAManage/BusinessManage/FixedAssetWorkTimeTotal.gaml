<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产累计工作量查询 (IndustryTradeClient.PAManage.BusinessManage.FixedAssetWorkTimeTotalForm / FixedAssetWorkTimeTotalAction; opened by FixedAssetWorkTimeTotal; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnCondition" />
  <CMToolButton Name="btnClose" />
  <Label Name="lbl" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
