<?xml version="1.0" encoding="utf-8"?>
<!-- 单据选择 (CommonClient.Bills.BillByVchTypeSelecor.BuyBillByVchTypeForm / BuyBillByVchTypeAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="cbShowQty" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
</Form>
