<?xml version="1.0" encoding="utf-8"?>
<!-- 采购部门明细表 (IndustryTradeClient.BuyManage.Report.DepartmentBuyDetailForm / DepartmentBuyDetailAction; opened by DtypeStockBuyDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="lblname" />
</Form>
