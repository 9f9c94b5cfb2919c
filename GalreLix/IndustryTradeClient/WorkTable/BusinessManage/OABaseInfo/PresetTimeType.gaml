<?xml version="1.0" encoding="utf-8"?>
<!-- 提醒类型 (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.PresetTimeTypeForm / PresetTimeTypeAction; opened by PresetTimeTypeMenu; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnAddType" />
  <Button Name="btnModifyType" />
  <Button Name="btnDeleteType" />
  <Button Name="btnCancel" />
</Form>
