<?xml version="1.0" encoding="utf-8"?>
<!-- 货    位 (IndustryTradeClient.BasicInfo.Report.PositionListForm / PositionListAction; opened by PositionListMenu; the service gives dataSource, treeList) -->
<Form>
  <HiddenField Name="parID" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPrior" />
  <CMToolButton Name="btnClassed" />
  <PopupMenu Name="meSaveBase">
    <MenuItem Name="__menuItem1" />
  </PopupMenu>
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnSubClass" />
  <PopupMenu Name="meSaveSubBase">
    <MenuItem Name="__menuItem2" />
  </PopupMenu>
  <CMToolButton Name="btnList" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblClassPath" />
  <CMGridOperationTools Name="GridOperation" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CMCheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
