<?xml version="1.0" encoding="utf-8"?>
<!-- 操作员授权 (IndustryTradeClient.SysMaintainManage.BusinessManage.SetRightForm / SetRightAction; opened by SetRightMenu; the service gives currOperatorId) -->
<Form>
  <HiddenField Name="currOperatorId" Value="${currOperatorId}" />
  <HiddenField Name="hfManagerID" />
  <Button Name="newAddGroup" />
  <Button Name="newAddUser" />
  <Button Name="allSelect" />
  <Button Name="allClear" />
  <Button Name="help" />
  <Button Name="exitForm" />
  <Label Name="lbLeft" />
  <Label Name="lbRight" />
  <TextEdit Name="edtLoaction" />
  <SpeedButton Name="btnSearch" />
  <TreeView Name="userTree" />
  <TreeView Name="moduleTree" />
  <CMXWGrid Name="rightGrid">
    <CheckBoxColumn Name="checkBoxColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="listRightGrid">
    <CheckBoxColumn Name="checkBoxColumn1" />
  </CMXWGrid>
  <PopupMenu Name="groupMenu">
    <MenuItem Name="modifyGroup" />
    <MenuItem Name="deleteGroup" />
    <MenuItem Name="copyGroup" />
    <MenuItem Name="modifyUser" />
    <MenuItem Name="deleteUser" />
    <MenuItem Name="setGroup" />
    <MenuItem Name="clearPassword" />
    <MenuItem Name="setManager" />
  </PopupMenu>
</Form>
