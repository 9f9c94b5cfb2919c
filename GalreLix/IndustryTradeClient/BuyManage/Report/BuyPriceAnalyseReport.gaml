<?xml version="1.0" encoding="utf-8"?>
<!-- 采购分析报表 (IndustryTradeClient.BuyManage.Report.BuyPriceAnalyseReportForm / BuyPriceAnalyseReportAction; opened by BuyPriceAnalyseReportMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
