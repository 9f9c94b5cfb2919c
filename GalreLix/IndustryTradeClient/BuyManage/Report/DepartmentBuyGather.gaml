<?xml version="1.0" encoding="utf-8"?>
<!-- 部门采购汇总表 (IndustryTradeClient.BuyManage.Report.DepartmentBuyGatherForm / DepartmentBuyGatherAction; opened by DepartmentBuyGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
