<?xml version="1.0" encoding="utf-8"?>
<!-- 虚拟库存状况表 (IndustryTradeClient.StockManage.Report.VirtualStoreStateForm / VirtualStoreStateAction; opened by VirtualStoreStateMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
