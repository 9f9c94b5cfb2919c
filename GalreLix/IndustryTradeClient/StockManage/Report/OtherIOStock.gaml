<?xml version="1.0" encoding="utf-8"?>
<!-- 其他出入库报表 (IndustryTradeClient.StockManage.Report.OtherIOStockForm / OtherIOStockAction; opened by OtherIOStockMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
