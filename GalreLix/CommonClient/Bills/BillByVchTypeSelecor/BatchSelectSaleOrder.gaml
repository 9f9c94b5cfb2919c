<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.BillByVchTypeSelecor.BatchSelectSaleOrderForm / BatchSelectSaleOrderAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <TextColumn DataField="selectd" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <Label Name="lblStatus" />
</Form>
