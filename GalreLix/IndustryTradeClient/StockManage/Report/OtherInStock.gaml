<?xml version="1.0" encoding="utf-8"?>
<!-- 其他入库报表 (IndustryTradeClient.StockManage.Report.OtherInStockForm / OtherInStockAction; opened by OtherInStockMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
