<?xml version="1.0" encoding="utf-8"?>
<!-- 库存预警 (IndustryTradeClient.WorkTable.BusinessManage.Warning.StockWarningForm / StockWarningAction; opened by WarningInfoAction; the service gives dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
</Form>
