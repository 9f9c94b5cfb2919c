<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产减少 (IndustryTradeClient.PAManage.BusinessManage.FixAssetDeleteForm / FixAssetDeleteAction; opened by FixedAssetBeLessMenu, FixedAssetBeLessAction) -->
<Form>
  <SelectorEdit Name="ZCBH" />
  <TextEdit Name="ZCQM" />
  <DateEdit Name="JSRQ" />
  <SelectorEdit Name="JSFS" />
  <TextEdit Name="QLYY" />
  <Button Name="JZPZ" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
