<?xml version="1.0" encoding="utf-8"?>
<!-- 存货委托代销明细表 (IndustryTradeClient.SaleManage.Report.Commission.StockCommissionDetailForm / StockCommissionDetailAction; opened by StockCommissionDetailMenu, StockCommissionGatherAction; the service gives dataSource) -->
<Form>
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
