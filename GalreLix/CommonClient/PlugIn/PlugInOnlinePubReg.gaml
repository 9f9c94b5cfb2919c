<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.PlugIn.PlugInOnlinePubRegForm / PlugInOnlinePubRegAction -->
<Form>
  <Label Name="lblMessage" />
  <VPanel Name="pnlInfo" />
  <TextEdit Name="edtCompany" />
  <TextEdit Name="edtAddress" />
  <TextEdit Name="edtContact" />
  <TextEdit Name="edtEMail" />
  <TextEdit Name="edtTelephone" />
  <NumberEdit Name="edtCellphone" />
  <Button Name="btnApply" />
</Form>
