<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SaleManage.Report.GetGoodsDetailForm / GetGoodsDetailAction; opened by GetSaleLayAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
