<?xml version="1.0" encoding="utf-8"?>
<!-- 新增日程 (IndustryTradeClient.WorkTable.BusinessManage.Memorandum.ScheduleOperateForm / ScheduleOperateAction; opened by ScheduleOperateMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <DateEdit Name="beginDate" />
  <SpinEdit Name="beginHour" />
  <SpinEdit Name="beginMin" />
  <DateEdit Name="endDate" />
  <SpinEdit Name="endHour" />
  <SpinEdit Name="endMin" />
  <DropDownEdit Name="status" />
  <TextEdit Name="txtSubject" />
  <DropDownEdit Name="remindStyle" />
  <DropDownEdit Name="remindFrequency" />
  <DateEdit Name="endConditionDate" />
  <MemoEdit Name="content" />
  <Button Name="btnSave" />
  <Button Name="btnSaveAs" />
  <Button Name="btnModify" />
  <CloseButton Name="btnExit" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
