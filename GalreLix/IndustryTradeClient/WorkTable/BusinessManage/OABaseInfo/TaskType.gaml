<?xml version="1.0" encoding="utf-8"?>
<!-- 任务类型 (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.TaskTypeForm / TaskTypeAction; opened by TaskTypeMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnAddType" />
  <Button Name="btnModifyType" />
  <Button Name="btnDeleteType" />
  <Button Name="btnCancel" />
</Form>
