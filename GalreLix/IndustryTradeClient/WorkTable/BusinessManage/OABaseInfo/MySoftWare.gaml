<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.MySoftWareForm / MySoftWareAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnAdd" />
  <Button Name="btnModify" />
  <Button Name="btnDelete" />
  <Button Name="btnCancel" />
</Form>
