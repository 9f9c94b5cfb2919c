<?xml version="1.0" encoding="utf-8"?>
<!-- 日程查询 (IndustryTradeClient.WorkTable.BusinessManage.Memorandum.ScheduleManageForm / ScheduleManageAction; opened by ScheduleManageMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMDatePanel Name="datePanel" />
  <Label Name="lbl1" />
  <Button Name="btnQuery1" />
  <Label Name="lbl2" />
  <Button Name="btnQuery2" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="btnQuery" />
  <Button Name="btnAdd" />
  <Button Name="btnDelete" />
  <Button Name="btnModify" />
  <Button Name="btnHelp" />
  <Button Name="btnClose" />
</Form>
