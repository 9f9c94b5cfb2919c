<?xml version="1.0" encoding="utf-8"?>
<!-- 存货委托代销汇总表 (IndustryTradeClient.SaleManage.Report.Commission.StockCommissionGatherForm / StockCommissionGatherAction; opened by StockCommissionGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
