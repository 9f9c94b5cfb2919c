<?xml version="1.0" encoding="utf-8"?>
<!-- 自定义数量余额表 (IndustryTradeClient.StockManage.Report.CustomQtyBalanceForm / CustomQtyBalanceAction; opened by CustomQtyBalanceMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
