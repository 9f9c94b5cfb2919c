<?xml version="1.0" encoding="utf-8"?>
<!-- 表单窗口 (IndustryTradeClient.WorkTable.BusinessManage.Warning.ARAPWarning1Form / ARAPWarning1Action; opened by WarningInfoAction; the service gives dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
