<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.LoadVoucherForm / LoadVoucherAction -->
<Form>
  <VPanel Name="pnlMark" />
  <Label Name="lblMark" />
  <HPanel Name="pnlWidth" />
  <Label Name="lblSummary" />
  <Label Name="lblVchType" />
  <Label Name="lblVchId" />
  <Label Name="lblDate" />
  <Label Name="lblAffCount" />
  <CMXWGrid Name="grid">
    <XWNumberColumn Name="__卍grid卍xWNumberColumn1" />
    <XWNumberColumn Name="__卍grid卍xWNumberColumn2" />
  </CMXWGrid>
  <Label Name="lblJBillNo" />
  <Label Name="lblJBillDate" />
  <Label Name="lblQty" />
  <Label Name="lblPrice" />
  <Label Name="lblProject" />
  <Label Name="lblBType" />
  <Label Name="lblIndividual" />
  <Label Name="lblProv1" />
  <Label Name="lblProv2" />
  <Label Name="lblProvider" />
  <Label Name="lblAcuManger" />
  <Label Name="lblAcount" />
  <Label Name="lblAudit" />
  <Label Name="lblCashier" />
  <Label Name="lblBill" />
</Form>
