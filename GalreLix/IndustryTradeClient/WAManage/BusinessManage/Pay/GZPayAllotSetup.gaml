<?xml version="1.0" encoding="utf-8"?>
<!-- 分配设置 (IndustryTradeClient.WAManage.BusinessManage.Pay.GZPayAllotSetupForm / GZPayAllotSetupAction; opened by GZPayAllotSetupMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="__cMToolButton1" />
  <RadioButtonList Name="rblAllotType" />
  <CheckBox Name="cbHideDemission" />
  <CMXWGrid Name="gridHand" />
  <CMXWGrid Name="gridEtype" />
</Form>
