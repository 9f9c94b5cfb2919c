<?xml version="1.0" encoding="utf-8"?>
<!-- 销售未交数量表 (IndustryTradeClient.SaleManage.Report.SaleUnpaidCountForm / SaleUnpaidCountAction; opened by SaleUnpaidCountMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="btypeid" />
  </CMXWGrid>
</Form>
