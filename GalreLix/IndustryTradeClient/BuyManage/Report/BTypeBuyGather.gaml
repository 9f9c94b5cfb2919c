<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商采购汇总表 (IndustryTradeClient.BuyManage.Report.BTypeBuyGatherForm / BTypeBuyGatherAction; opened by BTypeBuyGatherMenu, BuyGatherBaseAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
