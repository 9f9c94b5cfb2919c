<?xml version="1.0" encoding="utf-8"?>
<!-- 往来核销选择单据 (CommonClient.Bills.BillByVchTypeSelecor.WlhxGetBillByVchTypeForm / WlhxGetBillByVchTypeAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="chkAdditional" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <Label Name="lblStatus" />
</Form>
