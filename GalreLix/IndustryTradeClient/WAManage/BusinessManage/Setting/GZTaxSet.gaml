<?xml version="1.0" encoding="utf-8"?>
<!-- 个人所得税设置 (IndustryTradeClient.WAManage.BusinessManage.Setting.GZTaxSetForm / GZTaxSetAction; opened by GZTaxSetMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnTax" />
  <CMToolButton Name="btnPeriodTax" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
