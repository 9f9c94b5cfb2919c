<?xml version="1.0" encoding="utf-8"?>
<!-- 结存预警表的功能处理 (IndustryTradeClient.WorkTable.BusinessManage.Warning.SCWarningForm / SCWarningAction; opened by WarningInfoAction; the service gives queryParams, dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
