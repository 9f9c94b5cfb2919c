<?xml version="1.0" encoding="utf-8"?>
<!-- 库存期初结存单挑选窗体 (CommonClient.Bills.BillByVchTypeSelecor.GetIniGoodsStockForm / GetIniGoodsStockAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <Label Name="lblStatus" />
</Form>
