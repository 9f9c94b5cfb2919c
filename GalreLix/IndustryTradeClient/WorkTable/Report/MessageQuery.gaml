<?xml version="1.0" encoding="utf-8"?>
<!-- 消息查询 (IndustryTradeClient.WorkTable.Report.MessageQueryForm / MessageQueryAction; opened by MessageQueryMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="hf" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnBack" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="receName" />
    <TextColumn DataField="senderName" />
  </CMXWGrid>
</Form>
