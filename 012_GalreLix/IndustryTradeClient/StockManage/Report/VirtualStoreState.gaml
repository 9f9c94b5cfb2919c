<?xml version="1.0" encoding="utf-8"?>
<!-- 库存状态报表主窗体(对于虚仓) (IndustryTradeClient.StockManage.Report.VirtualStoreStateForm / VirtualStoreStateAction; opened by VirtualStoreStateAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <DropDownEdit Name="ddlselection" />
</Form>
