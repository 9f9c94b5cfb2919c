<?xml version="1.0" encoding="utf-8"?>
<!-- 委托代销成本汇总表 (IndustryTradeClient.SaleManage.Report.Commission.CommissionCostGatherForm / CommissionCostGatherAction; opened by CommissionCostGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
