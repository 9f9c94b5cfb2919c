<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.QueryConditionConfigForm / QueryConditionConfigAction -->
<Form>
  <CMXWGrid Name="MainGrid" />
  <ImageButton Name="btnUp" />
  <ImageButton Name="btnDown" />
  <Button Name="btnReSet" />
  <Button Name="btnOK" />
  <Button Name="btnClose" />
</Form>
