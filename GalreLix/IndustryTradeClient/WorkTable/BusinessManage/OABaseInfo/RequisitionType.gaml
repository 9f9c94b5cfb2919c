<?xml version="1.0" encoding="utf-8"?>
<!-- 申请类型 (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.RequisitionTypeForm / RequisitionTypeAction; opened by RequisitionTypeMenu; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnAddType" />
  <Button Name="btnModifyType" />
  <Button Name="btnDeleteType" />
  <Button Name="btnCancel" />
</Form>
