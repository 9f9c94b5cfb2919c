<?xml version="1.0" encoding="utf-8"?>
<!-- 计件工资 (IndustryTradeClient.WAManage.BusinessManage.Data.GZPieceWorkInputForm / GZPieceWorkInputAction; opened by AddGZPieceWorkMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnAddByTemplate" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnUpdate" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="__cMToolButton1" />
  <CMTitleLable Name="lbltitle" />
  <Label Name="txtPeriod" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
