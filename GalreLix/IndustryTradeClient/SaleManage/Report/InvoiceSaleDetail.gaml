<?xml version="1.0" encoding="utf-8"?>
<!-- 销售开票回款明细账 (IndustryTradeClient.SaleManage.Report.InvoiceSaleDetailForm / InvoiceSaleDetailAction; opened by InvoiceSaleDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
    <XWBaseInfoColumn DataField="btypeid" />
  </CMXWGrid>
</Form>
