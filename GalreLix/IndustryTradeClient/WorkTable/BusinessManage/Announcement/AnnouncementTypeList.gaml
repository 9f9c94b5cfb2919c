<?xml version="1.0" encoding="utf-8"?>
<!-- 公告栏目 (IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementTypeListForm / AnnouncementTypeListAction; opened by the announcement list and detail pages) -->
<Form Title="${typename}">
  <BBSPanel Name="announcementPanel" />
  <BBSList Name="bbsList" />
</Form>
