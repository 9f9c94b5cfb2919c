<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产增减方式 (IndustryTradeClient.PAManage.BusinessManage.FixedAssetBaseOptionForm / FixedAssetBaseOptionAction; opened by FixedAssetUpDownMenu, FixedAssetBaseOptionMenu, FixedAssetUseStateMenu; the service gives queryParams) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <HiddenField Name="result" />
  <CMXWGrid Name="grid" />
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <HPanel Name="HP1" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
  <HPanel Name="HP2" />
  <Button Name="__button5" />
  <Button Name="btnAdd" />
  <Button Name="__button6" />
</Form>
