<?xml version="1.0" encoding="utf-8"?>
<!-- 选择权限组 (IndustryTradeClient.SysMaintainManage.BusinessManage.BaseRightsGroupEmployeeForm / BaseRightsGroupEmployeeAction; opened by BaseRightsSetNewAction) -->
<Form>
  <CMXWGrid Name="grid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
