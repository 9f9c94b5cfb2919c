<?xml version="1.0" encoding="utf-8"?>
<!-- 计件工资查询 (IndustryTradeClient.WAManage.Report.GZPieceWorkQueryForm / GZPieceWorkQueryAction; opened by GZPieceWorkQueryMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
