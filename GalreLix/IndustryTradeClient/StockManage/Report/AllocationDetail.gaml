<?xml version="1.0" encoding="utf-8"?>
<!-- 调拨单明细表 (IndustryTradeClient.StockManage.Report.AllocationDetailForm / AllocationDetailAction; opened by AllocationDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="qtyother" />
  </CMXWGrid>
</Form>
