<?xml version="1.0" encoding="utf-8"?>
<!-- 消息组设置 (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.GroupForm / GroupAction; opened by GroupMenu; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnSelect" />
  <CMToolButton Name="btnAddGroup" />
  <CMToolButton Name="btnModifyGroup" />
  <CMToolButton Name="btnDeleteGroup" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnCancel" />
  <ListBox Name="lblGroup" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
