<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.BillByStockNumberSelecor.GetBookBillByStockNumberForm / GetBookBillByStockNumberAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnPitch" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="ndxGrid" />
  <Label Name="lblStatus" />
</Form>
