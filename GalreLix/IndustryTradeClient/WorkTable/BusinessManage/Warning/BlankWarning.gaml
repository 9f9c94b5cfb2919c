<?xml version="1.0" encoding="utf-8"?>
<!-- 其他预警统计 (IndustryTradeClient.WorkTable.BusinessManage.Warning.BlankWarningForm / BlankWarningAction; opened by WarningInfoAction; the service gives dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
