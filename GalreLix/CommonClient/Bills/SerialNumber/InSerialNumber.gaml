<?xml version="1.0" encoding="utf-8"?>
<!-- 录入序列号 (CommonClient.Bills.SerialNumber.InSerialNumberForm / InSerialNumberAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnBatchProduce" />
  <CMToolButton Name="btnClear" />
  <CMToolButton Name="btnImport" />
  <CMToolButton Name="btnExport" />
  <CMToolButton Name="btnOK" />
  <CMToolButton Name="btnCancel" />
  <TextEdit Name="txtPCode" />
  <TextEdit Name="txtPName" />
  <TextEdit Name="txtQty" />
  <TextEdit Name="txtBillNumber" />
  <TextEdit Name="txtKName" />
  <TextEdit Name="txtBlockNo" />
  <DateEdit Name="txtDate" />
  <TextEdit Name="txtFtype" />
  <TextEdit Name="txtStype" />
  <TextEdit Name="txtPosition" />
  <TextEdit Name="txttype" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn Name="textColumn1" />
  </CMXWGrid>
</Form>
