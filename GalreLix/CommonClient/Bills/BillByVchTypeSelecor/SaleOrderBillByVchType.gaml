<?xml version="1.0" encoding="utf-8"?>
<!-- 销售订单 (CommonClient.Bills.BillByVchTypeSelecor.SaleOrderBillByVchTypeForm / SaleOrderBillByVchTypeAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <TextColumn DataField="selectd" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid" />
  <Label Name="lblStatus" />
</Form>
