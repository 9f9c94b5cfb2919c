<?xml version="1.0" encoding="utf-8"?>
<!-- 栏目管理 (IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementTypeForm / AnnouncementTypeAction; opened by AnnouncementTypeMenu, AnnouncementListAction) -->
<Form>
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnTop" />
  <CMToolButton Name="__cMToolButton1" />
  <CMXWGrid Name="grid" />
  <VPanel Name="OrderPanel" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
