<?xml version="1.0" encoding="utf-8"?>
<!-- 基本信息授权 (IndustryTradeClient.SysMaintainManage.BusinessManage.BaseRightsSetNewForm / BaseRightsSetNewAction; opened by BaseRightsMenu) -->
<Form>
  <Button Name="btnAddGroup" />
  <Button Name="btnSetAll" />
  <Button Name="btnSetNone" />
  <Button Name="help" />
  <Button Name="btnExit" />
  <Label Name="Optionlb" />
  <DropDownEdit Name="ddeBaseType" />
  <CheckBox Name="cbStat" />
  <Label Name="ShowOption" />
  <TreeView Name="LeftTree" />
  <TreeView Name="BaseTree" />
  <CMXWGrid Name="grid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <PopupMenu Name="groupMenu">
    <MenuItem Name="modifyGroup" />
    <MenuItem Name="deleteGroup" />
    <MenuItem Name="copyGroup" />
    <MenuItem Name="setGroup" />
  </PopupMenu>
</Form>
