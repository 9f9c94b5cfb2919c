<?xml version="1.0" encoding="utf-8"?>
<!-- 工票工资汇总表 (IndustryTradeClient.WAManage.Report.GZWorkTicketGatherListForm / GZWorkTicketGatherListAction; opened by GZWorkTicketGatherListMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnDetail" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="gztypeid" />
    <TextColumn DataField="wtypeid" />
    <TextColumn DataField="gxtypeid" />
    <TextColumn DataField="etypeid" />
  </CMXWGrid>
  <DropDownEdit Name="ddlselection" />
</Form>
