<?xml version="1.0" encoding="utf-8"?>
<!-- 回复公告 (IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementReplyForm / AnnouncementReplyAction; opened by AnnouncementDetailAction) -->
<Form Title="${Title}">
  <HiddenField Name="aid" Value="${AnnouncementId}" />
  <Editor Name="content" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
