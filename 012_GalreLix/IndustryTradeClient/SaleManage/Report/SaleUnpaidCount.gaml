<?xml version="1.0" encoding="utf-8"?>
<!-- 销售未交数量表 (IndustryTradeClient.SaleManage.Report.SaleUnpaidCountForm / SaleUnpaidCountAction; opened by SaleUnpaidCountMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="btypeid" />
  </CMXWGrid>
  <CMToolPrintButton Name="btnPrint" />
</Form>
