<?xml version="1.0" encoding="utf-8"?>
<!-- 采购分析报表窗体交互逻辑 (IndustryTradeClient.BuyManage.Report.PurchasePriceAnalyseForm / PurchasePriceAnalyseAction; opened by BuyPriceAnalyseReportAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
