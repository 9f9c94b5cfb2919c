<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.SerialNumber.OutSerialNumberForm / OutSerialNumberAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnImport" />
  <CMToolButton Name="btnOK" />
  <CMToolButton Name="btnCancel" />
  <TextEdit Name="txtPCode" />
  <TextEdit Name="txtPName" />
  <TextEdit Name="txtQty" />
  <TextEdit Name="txtKName" />
  <TextEdit Name="txtBlockNo" />
  <DateEdit Name="txtDate" />
  <TextEdit Name="txtFtype" />
  <TextEdit Name="txtStype" />
  <HPanel Name="hpposition" />
  <TextEdit Name="txtPosition" />
  <TextEdit Name="txtSelect" />
  <SpeedButton Name="btnQuery" />
  <Button Name="btnSelected" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Label Name="lblStatus" />
</Form>
