<?xml version="1.0" encoding="utf-8"?>
<!-- 预警设置 (IndustryTradeClient.WorkTable.BusinessManage.WarningAddForm / WarningAddAction; opened by WarningAddMenu) -->
<Form>
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <TreeView Name="Tree" />
  <TabPage Name="warnTab" />
  <Button Name="__button1" />
  <NumberEdit Name="Earlydays" />
  <Label Name="days" />
  <VSpacer Name="type1" />
  <HPanel Name="pal3" />
  <CMXWGrid Name="grid3">
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <TextColumn DataField="warndown" />
    <TextColumn DataField="warnup" />
  </CMXWGrid>
  <HPanel Name="pal9" />
  <CMXWGrid Name="grid9">
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <TextColumn DataField="warndown" />
    <TextColumn DataField="warnup" />
  </CMXWGrid>
  <CheckBox Name="Isstart" />
  <Button Name="InSave" />
  <CMXWGrid Name="User" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
  <Button Name="__button5" />
  <MemoEdit Name="Contents" />
  <CMXWGrid Name="ChoseField" />
</Form>
