<?xml version="1.0" encoding="utf-8"?>
<!-- 反计提折旧 (IndustryTradeClient.PAManage.BusinessManage.FixedAssetDeDepreciationForm / FixedAssetDeDepreciationAction; opened by FixedAssetDeDepreciationMenu, FixedAssetDepreciationAction; the service gives queryParams) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Button Name="ok" />
  <Button Name="no" />
  <CMToolPrintButton Name="btnPrint" />
  <CMXWGrid Name="grid" />
</Form>
