<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证查找 (IndustryTradeClient.FAManage.BusinessManage.VoucherSearchForm / VoucherSearchAction; opened by VoucherSearchMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolPrintButton Name="btnPrintAll" />
  <CMReportAction Name="printActionAll" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnVoucher" />
  <CMToolButton Name="btnRed" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMCheckBox Name="chkSortVoucherType" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
</Form>
