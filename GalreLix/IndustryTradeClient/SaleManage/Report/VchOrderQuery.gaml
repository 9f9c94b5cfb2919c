<?xml version="1.0" encoding="utf-8"?>
<!-- 销售订单查询 (IndustryTradeClient.SaleManage.Report.VchOrderQueryForm / VchOrderQueryAction; opened by SaleVchOrderQueryMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
