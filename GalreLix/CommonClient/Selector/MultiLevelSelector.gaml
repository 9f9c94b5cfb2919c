<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.MultiLevelSelectorForm / MultiLevelSelectorAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="txtTitle" />
  <CMXWGrid Name="grid" />
  <Button Name="btnSure" />
  <Button Name="btnClose" />
</Form>
