<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.PtypeBatchPrint.PtypeBatchPrintForm / PtypeBatchPrintAction -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSetting" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <CMXWGrid Name="grid" />
</Form>
