<?xml version="1.0" encoding="utf-8"?>
<!-- 采购明细中的Form (IndustryTradeClient.BuyManage.Report.EmployBuyDetailForm / EmployBuyDetailAction; opened by EmployeeStockBuyDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="lblname" />
</Form>
