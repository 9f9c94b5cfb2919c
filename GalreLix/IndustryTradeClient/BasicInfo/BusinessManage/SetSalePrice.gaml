<?xml version="1.0" encoding="utf-8"?>
<!-- 存货售价设置 (IndustryTradeClient.BasicInfo.BusinessManage.SetSalePriceForm / SetSalePriceAction; opened by SetSalePriceMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="btnAuto" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnImport" />
  <CMToolButton Name="btnExport" />
  <CMToolButton Name="__cMToolButton2" />
  <CMToolButton Name="__cMToolButton3" />
  <DropDownEdit Name="dpFilter" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="mainGrid" PagerDataSource="${dataSource}">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <TextColumn DataField="use" />
    <XWBaseInfoColumn DataField="ptypeid" />
  </CMXWGrid>
</Form>
