<?xml version="1.0" encoding="utf-8"?>
<!-- 应付费用汇总表 (IndustryTradeClient.BuyManage.Report.StockExpensesGatherForm / StockExpensesGatherAction; opened by StockExpensesGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
