<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.MultiCheckBoxForm / MultiCheckBoxAction -->
<Form>
  <CheckBoxList Name="cbList" />
  <Button Name="btnOk" />
  <Button Name="btnCancel" />
</Form>
