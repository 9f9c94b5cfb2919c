<?xml version="1.0" encoding="utf-8"?>
<!-- 权限管理 (IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementRightForm / AnnouncementRightAction; opened by AnnouncementRightMenu; the service gives currOperatorId) -->
<Form>
  <HiddenField Name="currOperatorId" Value="${currOperatorId}" />
  <HiddenField Name="hfManagerID" />
  <Button Name="newAddGroup" />
  <Button Name="newAddUser" />
  <Button Name="allSelect" />
  <Button Name="exitForm" />
  <Label Name="lbLeft" />
  <TreeView Name="userTree" />
  <CMXWGrid Name="grid">
    <CheckBoxColumn Name="checkBoxColumn1" />
    <CheckBoxColumn Name="checkBoxColumn2" />
    <CheckBoxColumn Name="checkBoxColumn3" />
    <CheckBoxColumn Name="checkBoxColumn4" />
    <CheckBoxColumn Name="checkBoxColumn5" />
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
