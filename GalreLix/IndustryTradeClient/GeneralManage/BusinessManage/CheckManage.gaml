<?xml version="1.0" encoding="utf-8"?>
<!-- 支票管理 (IndustryTradeClient.GeneralManage.BusinessManage.CheckManageForm / CheckManageAction; opened by CheckManageMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnCheckBuy" />
  <CMToolButton Name="btnCheckUse" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
