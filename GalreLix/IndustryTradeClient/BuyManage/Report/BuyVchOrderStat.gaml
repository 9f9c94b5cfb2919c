<?xml version="1.0" encoding="utf-8"?>
<!-- 采购订单汇总表 (IndustryTradeClient.BuyManage.Report.BuyVchOrderStatForm / BuyVchOrderStatAction; opened by BuyVchOrderStatMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn />
  </CMXWGrid>
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
