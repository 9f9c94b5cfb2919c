<?xml version="1.0" encoding="utf-8"?>
<!-- 存货核算方法 (IndustryTradeClient.BasicInfo.Report.GPTypeListForm / GPTypeListAction; opened by GPTypeListMenu; the service gives dataSource) -->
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
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
