<?xml version="1.0" encoding="utf-8"?>
<!-- 待摊费用选单 (CommonClient.Bills.BillByVchTypeSelecor.ExpenseBillByVchTypeForm / ExpenseBillByVchTypeAction) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid" />
</Form>
