<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.ShowMessageBoxForm / ShowMessageBoxAction -->
<Form>
  <Image Name="imageMessage" />
  <Label Name="lblMessage" />
  <Button Name="btnOK" />
  <Button Name="btnClose" />
</Form>
