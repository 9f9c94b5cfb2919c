<?xml version="1.0" encoding="utf-8"?>
<!-- 常用凭证 (IndustryTradeClient.FAManage.BusinessManage.OftenVoucherForm / OftenVoucherAction; opened by OftenVoucherMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
