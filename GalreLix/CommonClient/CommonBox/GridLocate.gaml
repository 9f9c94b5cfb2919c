<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.GridLocateForm / GridLocateAction -->
<Form>
  <TextEdit Name="tedFindContent" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <CheckBox Name="chkMatch" />
  <DropDownEdit Name="dpFindRange" />
  <CheckBox Name="chkCase" />
  <CheckBox Name="chkUpFind" />
</Form>
