<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.SerialNumber.ImportSerialNumberForm / ImportSerialNumberAction; opened by its own page) -->
<Form>
  <ButtonEdit Name="edit" />
  <ImageButton Name="imgIn" />
  <ImageButton Name="imgOut" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
