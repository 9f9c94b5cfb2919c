<?xml version="1.0" encoding="utf-8"?>
<!-- 销售选单 (CommonClient.Bills.BillByVchTypeSelecor.SelectBillSaleForm / SelectBillSaleAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="chkAdditional" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
</Form>
