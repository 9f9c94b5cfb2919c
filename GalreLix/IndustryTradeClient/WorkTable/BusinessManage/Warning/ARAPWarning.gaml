<?xml version="1.0" encoding="utf-8"?>
<!-- 应收账款到期预警 (IndustryTradeClient.WorkTable.BusinessManage.Warning.ARAPWarningForm / ARAPWarningAction; opened by WarningInfoAction; the service gives dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
