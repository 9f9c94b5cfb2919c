<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.QueryConditionGroupNameForm / QueryConditionGroupNameAction -->
<Form>
  <TextEdit Name="edtGroupName" />
  <Button Name="btnOK" />
  <Button Name="btnClose" />
</Form>
