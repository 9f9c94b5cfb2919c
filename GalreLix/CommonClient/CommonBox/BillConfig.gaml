<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.BillConfigForm / BillConfigAction -->
<Form>
  <CMXWGrid Name="grid" />
  <CheckBox Name="chkSelected" />
  <Button Name="btnOK" />
  <Button Name="btnClose" />
</Form>
