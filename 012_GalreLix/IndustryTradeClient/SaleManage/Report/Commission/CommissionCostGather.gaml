<?xml version="1.0" encoding="utf-8"?>
<!-- 委托代销成本汇总表 (IndustryTradeClient.SaleManage.Report.Commission.CommissionCostGatherForm / CommissionCostGatherAction; opened by CommissionCostGatherMenu, with; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <DropDownEdit Name="ddlselection" />
</Form>
