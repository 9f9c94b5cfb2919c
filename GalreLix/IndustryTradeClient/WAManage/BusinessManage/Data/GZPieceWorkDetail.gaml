<?xml version="1.0" encoding="utf-8"?>
<!-- 计件工资明细表 (IndustryTradeClient.WAManage.BusinessManage.Data.GZPieceWorkDetailForm / GZPieceWorkDetailAction; opened by GZInputPayDetailAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="__cMToolButton1" />
  <CMTitleLable Name="lbltitle" />
  <Label Name="txtPeriod" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
