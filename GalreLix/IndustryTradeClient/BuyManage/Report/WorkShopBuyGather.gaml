<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库采购汇总表 (IndustryTradeClient.BuyManage.Report.WorkShopBuyGatherForm / WorkShopBuyGatherAction; opened by StockEmployBuyGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
