<?xml version="1.0" encoding="utf-8"?>
<!-- 采购明细中的Form (IndustryTradeClient.BuyManage.Report.BTypeBuyDetailForm / BTypeBuyDetailAction; opened by StypeStockBuyDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="lblname" />
</Form>
