<?xml version="1.0" encoding="utf-8"?>
<!-- 工序计划单选择器 (CommonClient.Selector.GJSelectorForm / GJSelectorAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <Button Name="btnPitch" />
  <Button Name="btnQuery" />
  <Button Name="btnRefresh" />
  <Button Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid" />
  <CMXWGrid Name="detailGrid" />
  <Label Name="lblStatus" />
</Form>
