<?xml version="1.0" encoding="utf-8"?>
<!-- 采购开票付款明细账 (IndustryTradeClient.BuyManage.Report.InvoiceBuyDetailForm / InvoiceBuyDetailAction; opened by StockOpenMonDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
