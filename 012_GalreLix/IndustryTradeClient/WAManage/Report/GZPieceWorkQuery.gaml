<?xml version="1.0" encoding="utf-8"?>
<!-- 计件工资查询 (IndustryTradeClient.WAManage.Report.GZPieceWorkQueryForm / GZPieceWorkQueryAction; opened by GZPieceWorkQueryMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
