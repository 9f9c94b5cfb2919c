<?xml version="1.0" encoding="utf-8"?>
<!-- 采购分析报表（图形）窗体交互逻辑 (IndustryTradeClient.BuyManage.Report.PurchasePriceAnalyseGraphForm / PurchasePriceAnalyseGraphAction; opened by PurchasePriceAnalyseAction; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnList" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="Title" />
  <Label Name="lblCondition" />
  <VPanel Name="pnlChart" />
  <RadioButtonList Name="rdlRenderAs" />
  <CheckBox Name="cbk3D" />
  <CheckBox Name="cbkShowPrice" />
  <CheckBox Name="cbkZQ" />
  <CheckBox Name="cbkZH" />
  <CheckBox Name="cbkSH" />
  <VBlock Name="pnlChartRight" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
