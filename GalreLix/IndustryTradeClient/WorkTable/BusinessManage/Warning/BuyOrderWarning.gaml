<?xml version="1.0" encoding="utf-8"?>
<!-- 采购订单预警统计服务 (IndustryTradeClient.WorkTable.BusinessManage.Warning.BuyOrderWarningForm / BuyOrderWarningAction; opened by WarningInfoAction; the service gives dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
