<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.MultiRadioBoxForm / MultiRadioBoxAction -->
<Form>
  <HiddenField Name="lbSelectedValue" />
  <RadioButtonList Name="rbList" />
  <Button Name="btnOk" />
  <Button Name="btnCancel" />
</Form>
