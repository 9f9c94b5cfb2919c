<?xml version="1.0" encoding="utf-8"?>
<!-- 客户信用预警表的功能处理 (IndustryTradeClient.WorkTable.BusinessManage.Warning.CustomCreditWarningForm / CustomCreditWarningAction; opened by WarningInfoAction; the service gives dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
