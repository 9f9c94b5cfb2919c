<?xml version="1.0" encoding="utf-8"?>
<!-- 基本信息权限设置 (IndustryTradeClient.SysMaintainManage.BusinessManage.BaseRightsSetForm / BaseRightsSetAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="hfManagerID" />
  <HiddenField Name="hfFirstID" />
  <Button Name="btnCopyRights" />
  <Button Name="btnRefresh" />
  <Button Name="allSelect" />
  <Button Name="allClear" />
  <Button Name="help" />
  <Button Name="exitForm" />
  <DropDownEdit Name="ddeBaseType" />
  <Label Name="lblSelectOper" />
  <TreeView Name="treeLeft" />
  <TreeView Name="treeRight" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <TextColumn DataField="usercode" />
    <TextColumn DataField="fullname" />
  </CMXWGrid>
</Form>
