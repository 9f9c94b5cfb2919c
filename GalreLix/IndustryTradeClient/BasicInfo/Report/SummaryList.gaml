<?xml version="1.0" encoding="utf-8"?>
<!-- 常用摘要 (IndustryTradeClient.BasicInfo.Report.SummaryListForm / SummaryListAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <CMToolButton Name="btnPitchOn" />
  <CMToolButton Name="btnAddType" />
  <CMToolButton Name="btnModifyType" />
  <CMToolButton Name="btnDeleteType" />
  <CMToolButton Name="btnAddSummary" />
  <CMToolButton Name="btnModifySummary" />
  <CMToolButton Name="btnDeleteSummary" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnCancel" />
  <ListBox Name="lbSummaryType" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
