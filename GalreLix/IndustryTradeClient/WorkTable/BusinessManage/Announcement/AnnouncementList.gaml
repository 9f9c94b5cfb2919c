<?xml version="1.0" encoding="utf-8"?>
<!-- 公告列表 (IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementListForm / AnnouncementListAction; opened by TaskReportBillMenu and the announcement pages) -->
<Form Title="公告">
  <BBSPanel Name="announcementPanel" />
</Form>
