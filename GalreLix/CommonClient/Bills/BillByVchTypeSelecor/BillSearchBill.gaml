<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.BillByVchTypeSelecor.BillSearchBillForm / BillSearchBillAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
  <Label Name="lblHint" />
</Form>
