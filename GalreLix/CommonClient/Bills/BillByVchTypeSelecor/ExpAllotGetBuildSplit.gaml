<?xml version="1.0" encoding="utf-8"?>
<!-- 费用调拨引用组合品拆分查询 (CommonClient.Bills.BillByVchTypeSelecor.ExpAllotGetBuildSplitForm / ExpAllotGetBuildSplitAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
</Form>
