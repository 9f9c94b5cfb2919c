<?xml version="1.0" encoding="utf-8"?>
<!-- 会计科目 (IndustryTradeClient.BasicInfo.Report.AtypeListForm / AtypeListAction; opened by AtypeListMenu; the service gives dataSource) -->
<Form>
  <HiddenField Name="usercode" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnEdit" />
  <CMToolButton Name="btnDel" />
  <CMToolButton Name="btnNewClass" />
  <CMToolButton Name="btnSearch" />
  <CMToolButton Name="btnSetAType" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lblTitle" />
  <Label Name="lblATypeLen" />
  <Label Name="lblPath" />
  <TabList Name="pgMain" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="waibiname" />
  </CMXWGrid>
</Form>
