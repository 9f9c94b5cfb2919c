<?xml version="1.0" encoding="utf-8"?>
<!-- 采购成本明细表 (IndustryTradeClient.BuyManage.Report.BuyCostDetailForm / BuyCostDetailAction; opened by BuyCostDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
