<?xml version="1.0" encoding="utf-8"?>
<!-- 存货多编码 (IndustryTradeClient.BasicInfo.Report.BtypeOtherCodeListForm / BtypeOtherCodeListAction; opened by BtypeOtherCodeMenu; the service gives dataSource, treeList) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblClassPath" />
  <CMGridOperationTools Name="GridOperation" />
  <SelectorEdit Name="edtFilter" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CMCheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
