<?xml version="1.0" encoding="utf-8"?>
<!-- 库存配货明细表 (IndustryTradeClient.StockManage.Report.StockDistributingListForm / StockDistributingListAction; opened by StockDistributingAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
