<?xml version="1.0" encoding="utf-8"?>
<!-- OA提醒 (IndustryTradeClient.WorkTable.BusinessManage.OAMessage.RemindForm / RemindAction; opened by MainAction) -->
<Form>
  <HiddenField Name="retRecords" />
  <ListBox Name="lbAbsType" />
  <VPanel Name="detail" />
  <Label Name="lblSubject" />
  <Label Name="lblType" />
  <Label Name="lblAuthor" />
  <Label Name="lblNextTime" />
  <MemoEdit Name="txlContent" />
  <Button Name="stop" />
  <Button Name="__button1" />
</Form>
