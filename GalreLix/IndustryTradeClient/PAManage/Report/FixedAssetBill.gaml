<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产清单 (IndustryTradeClient.PAManage.Report.FixedAssetBillForm / FixedAssetBillAction; opened by FixedAssetBillMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnCondition" />
  <CMToolButton Name="btnCard" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnClose" />
  <Label Name="lbl" />
  <TextEdit Name="edtFilter" />
  <SpeedButton Name="btnSearch" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
