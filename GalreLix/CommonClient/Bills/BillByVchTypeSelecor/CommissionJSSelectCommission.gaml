<?xml version="1.0" encoding="utf-8"?>
<!-- form页面 (CommonClient.Bills.BillByVchTypeSelecor.CommissionJSSelectCommissionForm / CommissionJSSelectCommissionAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lblTitle" />
  <Label Name="lblCondition" />
  <CheckBox Name="chkShowSettled" />
  <CMXWGrid Name="ndxGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="detailGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
</Form>
