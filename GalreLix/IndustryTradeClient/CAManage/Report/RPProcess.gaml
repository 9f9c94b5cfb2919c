<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.CAManage.Report.RPProcessForm / RPProcessAction; opened by BillBuyBackAction, BillBuyAction, BillSaleBackAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
