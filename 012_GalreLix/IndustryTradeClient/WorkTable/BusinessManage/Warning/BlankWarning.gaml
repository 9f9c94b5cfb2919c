<?xml version="1.0" encoding="utf-8"?>
<!-- 其他预警统计 (IndustryTradeClient.WorkTable.BusinessManage.Warning.BlankWarningForm / BlankWarningAction; opened by WarningInfoAction; the service gives queryParams, dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
