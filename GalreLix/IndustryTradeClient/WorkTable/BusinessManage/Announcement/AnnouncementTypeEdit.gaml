<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementTypeEditForm / AnnouncementTypeEditAction; opened by its own page) -->
<Form>
  <TextEdit Name="txtName" />
  <CheckBox Name="chkIsShow" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
