<?xml version="1.0" encoding="utf-8"?>
<!-- 估价入库一览表 (IndustryTradeClient.BuyManage.Report.GoodestimateLayForm / GoodestimateLayAction; opened by GoodestimateLayMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
