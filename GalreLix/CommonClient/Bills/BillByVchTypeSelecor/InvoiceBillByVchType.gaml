<?xml version="1.0" encoding="utf-8"?>
<!-- 发票选单 (CommonClient.Bills.BillByVchTypeSelecor.InvoiceBillByVchTypeForm / InvoiceBillByVchTypeAction; InvoiceBillByVchTypeService) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lTitle" Text="${Title}" />
  <CheckBox Name="chkAdditional" IsChecked="${IsAdditional}" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" DataField="selectd" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid" IsVisible="${IsShowDetailData}">
    <MultiSelectColumn Name="multiSelectColumn1" DataField="selectd" />
  </CMXWGrid>
</Form>
