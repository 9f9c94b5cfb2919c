<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.InputNumBoxForm / InputNumBoxAction -->
<Form>
  <Label Name="lbInput" />
  <NumberEdit Name="edtInput" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
