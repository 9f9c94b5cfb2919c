<?xml version="1.0" encoding="utf-8"?>
<!-- 销售费用单据分摊选单 (CommonClient.Bills.BillByVchTypeSelecor.ExpAllotBillByVchTypeForm / ExpAllotBillByVchTypeAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnQuery" />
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
