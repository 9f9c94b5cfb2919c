<?xml version="1.0" encoding="utf-8"?>
<!-- 录入权限组的功能处理 (IndustryTradeClient.WorkTable.BusinessManage.Announcement.RightGroupInputForm / RightGroupInputAction; opened by AnnouncementRightAction) -->
<Form>
  <HiddenField Name="hdnGroupId" />
  <CMTitleLable Name="lTitle" />
  <TextEdit Name="groupName" />
  <MemoEdit Name="groupMemo" />
  <Button Name="btnOk" />
  <Button Name="__button1" />
</Form>
