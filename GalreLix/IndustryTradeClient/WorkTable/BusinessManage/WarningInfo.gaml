<?xml version="1.0" encoding="utf-8"?>
<!-- 预警信息板 (IndustryTradeClient.WorkTable.BusinessManage.WarningInfoForm / WarningInfoAction; opened by WarningInfoMenu, OAMessageFun) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnSet" />
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="__cMToolButton2" />
  <VPanel Name="bb" />
  <CMTitleLable Name="lblTitle" />
  <CheckBox Name="ckbAuto" />
  <Label Name="lblEarlyDays" />
  <CMXWGrid Name="grid" />
  <HBlock Name="hBlock" />
  <VBlock Name="cBlock1" />
  <TreeView Name="tvPG" />
  <VBlock Name="cBlock2" />
  <Run Name="run" />
  <PopupMenu Name="groupMenu">
    <MenuItem Name="miFirstShow" />
  </PopupMenu>
</Form>
