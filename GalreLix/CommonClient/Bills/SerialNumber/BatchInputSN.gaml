<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.SerialNumber.BatchInputSNForm / BatchInputSNAction; opened by its own page) -->
<Form>
  <HiddenField Name="retRecords" />
  <Label Name="lbQz" />
  <Label Name="lbHz" />
  <HPanel Name="pnl2" />
  <TextEdit Name="txtQz" />
  <Label Name="lbLsh" />
  <TextEdit Name="txtHz" />
  <SpinEdit Name="txtOrigin" />
  <NumberEdit Name="txtCount" />
  <SpinEdit Name="txtLength" />
  <SpinEdit Name="txtStep" />
  <CheckBox Name="chkRule" />
  <DropDownEdit Name="dpRule" />
  <Button Name="btnSetRule" />
  <CMXWGrid Name="grid" />
  <Button Name="btnBuild" />
  <Button Name="btnOk" />
  <Button Name="btnCancel" />
</Form>
