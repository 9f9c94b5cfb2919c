<?xml version="1.0" encoding="utf-8"?>
<!-- 紧急程度 (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.ExigenceTypeForm / ExigenceTypeAction; opened by ExigenceTypeMenu; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnAddType" />
  <Button Name="btnModifyType" />
  <Button Name="btnDeleteType" />
  <Button Name="btnCancel" />
</Form>
