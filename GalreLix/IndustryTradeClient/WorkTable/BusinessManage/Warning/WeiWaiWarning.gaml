<?xml version="1.0" encoding="utf-8"?>
<!-- 未完成业务警示事件处理入口 (IndustryTradeClient.WorkTable.BusinessManage.Warning.WeiWaiWarningForm / WeiWaiWarningAction; opened by WarningInfoAction; the service gives dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
