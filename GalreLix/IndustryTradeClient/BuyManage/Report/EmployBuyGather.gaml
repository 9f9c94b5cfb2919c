<?xml version="1.0" encoding="utf-8"?>
<!-- 职员采购汇总表 (IndustryTradeClient.BuyManage.Report.EmployBuyGatherForm / EmployBuyGatherAction; opened by EmployBuyGatherMenu, BuyGatherBaseAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
