<?xml version="1.0" encoding="utf-8"?>
<!-- 库存状态报表主窗体(对于虚仓) (IndustryTradeClient.StockManage.Report.VirtualStoreStateForm / VirtualStoreStateAction; opened by VirtualStoreStateAction; the service gives queryParams, dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <CMToolButton Name="btnQueryCond" />
  <DropDownEdit Name="ddlselection" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
