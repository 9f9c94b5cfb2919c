<?xml version="1.0" encoding="utf-8"?>
<!-- 公共业务单据选单 (CommonClient.Bills.BillByVchTypeSelecor.FactStockBillByVchTypeForm / FactStockBillByVchTypeAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lTitle" />
  <Label Name="lblCondition" />
  <CheckBox Name="showQty" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <XWExpressionNumberColumn Name="xWExpressionNumberColumn1" />
  </CMXWGrid>
</Form>
