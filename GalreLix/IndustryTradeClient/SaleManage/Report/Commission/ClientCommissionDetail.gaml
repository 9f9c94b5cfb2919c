<?xml version="1.0" encoding="utf-8"?>
<!-- 客户委托代销明细表 (IndustryTradeClient.SaleManage.Report.Commission.ClientCommissionDetailForm / ClientCommissionDetailAction; opened by ClientCommissionDetailMenu, ClientCommissionGatherAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
