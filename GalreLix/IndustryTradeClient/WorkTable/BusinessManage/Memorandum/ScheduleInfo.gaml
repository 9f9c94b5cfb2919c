<?xml version="1.0" encoding="utf-8"?>
<!-- 日程安排详细信息 (IndustryTradeClient.WorkTable.BusinessManage.Memorandum.ScheduleInfoForm / ScheduleInfoAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Label Name="lblSubject" />
  <Label Name="lblBegin" />
  <Label Name="lblEnd" />
  <Label Name="lblState" />
  <Label Name="lblCre" />
  <Label Name="lblCretor" />
  <MemoEdit Name="lblContent" />
  <Button Name="btnModify" />
  <Button Name="btnDelete" />
  <Button Name="btnExit" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
