<?xml version="1.0" encoding="utf-8"?>
<!-- 汇兑损益 (IndustryTradeClient.FAManage.BusinessManage.HDSY01Form / HDSY01Action; opened by HDSY01Menu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnSelectAllYes" />
  <CMToolButton Name="btnSelectAllNo" />
  <CMToolButton Name="btnMakeVoucher" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMDateEdit Name="dedtDate" />
  <CMXWGrid Name="grid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
</Form>
