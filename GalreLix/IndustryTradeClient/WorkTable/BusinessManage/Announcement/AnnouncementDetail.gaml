<?xml version="1.0" encoding="utf-8"?>
<!-- 公告详情 (IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementDetailForm / AnnouncementDetailAction; opened by the announcement list, column list and issue pages) -->
<Form Title="${Title}">
  <BBSPanel Name="bbsPanel" />
  <BBSDetail Name="bbs" />
  <HiddenField Name="id" Value="${id}" />
</Form>
