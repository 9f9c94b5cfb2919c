<?xml version="1.0" encoding="utf-8"?>
<!-- 客户协议价 (IndustryTradeClient.BasicInfo.BusinessManage.CustomerAgreeMentPriceForm / CustomerAgreeMentPriceAction; opened by CustomerAgreeMentPriceMenu; the service gives dataSource, treeList) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnImport" />
  <CMToolMenuButton Name="btnExport" />
  <PopupMenu Name="meExport">
    <MenuItem Name="__menuItem1" />
    <MenuItem Name="__menuItem2" />
    <MenuItem Name="__menuItem3" />
  </PopupMenu>
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TextEdit Name="edtFilter" />
  <SpeedButton Name="btnSearch" />
  <DropDownEdit Name="ddeUnit" />
  <CMGridOperationTools Name="GridOperation" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CMCheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
