<?xml version="1.0" encoding="utf-8"?>
<!-- 采购未交数量表 (IndustryTradeClient.BuyManage.Report.BuyUnpaidCountForm / BuyUnpaidCountAction; opened by BuyUnpaidCountMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
