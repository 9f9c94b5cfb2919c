<?xml version="1.0" encoding="utf-8"?>
<!-- 销售按单毛利表 (IndustryTradeClient.SaleManage.Report.PSaleCostQueryForm / PSaleCostQueryAction; opened by PSaleCostQueryMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
