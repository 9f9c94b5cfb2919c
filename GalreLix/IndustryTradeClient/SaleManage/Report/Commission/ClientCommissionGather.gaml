<?xml version="1.0" encoding="utf-8"?>
<!-- 客户委托代销汇总表 (IndustryTradeClient.SaleManage.Report.Commission.ClientCommissionGatherForm / ClientCommissionGatherAction; opened by ClientCommissionGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
