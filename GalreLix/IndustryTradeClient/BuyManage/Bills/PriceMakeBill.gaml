<?xml version="1.0" encoding="utf-8"?>
<!-- 比价生单 (IndustryTradeClient.BuyManage.Bills.PriceMakeBillForm / PriceMakeBillAction; opened by PriceMakeBillMenu; the service gives period, LogOnDate) -->
<Form>
  <HiddenField Name="period" Value="${period}" />
  <HiddenField Name="userid" />
  <HiddenField Name="LogOnDate" Value="${LogOnDate}" />
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="__cMToolButton2" />
  <CMToolButton Name="__cMToolButton3" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="__cMToolButton4" />
  <CMToolButton Name="btnBack" />
  <CheckBox Name="ptypeCollect" />
  <CMXWGrid Name="mainGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <XWSelectorColumn Name="xWSelectorColumn3" />
    <XWSelectorColumn Name="xWSelectorColumn4" />
    <XWSelectorColumn Name="xWSelectorColumn5" />
    <XWSelectorColumn Name="xWSelectorColumn6" />
    <SelectorColumn Name="selectorColumn3" />
    <SelectorColumn Name="selectorColumn4" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <XWNumberColumn Name="xWNumberColumn3" />
    <DateColumn Name="dateColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="collectGrid" />
  <CMXWGrid Name="bottomGrid">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
</Form>
