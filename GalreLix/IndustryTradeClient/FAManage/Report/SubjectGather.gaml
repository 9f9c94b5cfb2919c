<?xml version="1.0" encoding="utf-8"?>
<!-- 科目汇总表 (IndustryTradeClient.FAManage.Report.SubjectGatherForm / SubjectGatherAction; opened by SubjectGatherMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetail" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddeMode" />
  <Label Name="lblDate" />
  <HSpacer Name="pnlSpacer" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="Currency" />
    <TextColumn DataField="ColDeOriginal" />
    <TextColumn DataField="ColDebitTotalW" />
    <TextColumn DataField="ColDebitTotal" />
    <TextColumn DataField="ColLeOriginal" />
    <TextColumn DataField="ColLebitTotalW" />
    <TextColumn DataField="ColLebitTotal" />
  </CMXWGrid>
</Form>
