<?xml version="1.0" encoding="utf-8"?>
<!-- 日记账 (IndustryTradeClient.FAManage.Report.EveryDayQueryForm / EveryDayQueryAction; opened by EveryDayBookMenu) -->
<Form>
  <TreeView Name="accountBook" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <XWSelectorEdit Name="atype" />
  <RadioButtonList Name="Period" />
  <DropDownEdit Name="beginPeriodEdit" />
  <DropDownEdit Name="endPeriodEdit" />
  <DateEdit Name="beginDayEdit" />
  <DateEdit Name="endDayEdit" />
  <DropDownEdit Name="CheckWaiBiName" />
  <CheckBox Name="chkAccounte" />
  <RadioButtonList Name="btnExpanded" />
  <RadioButtonList Name="btnShowAType" />
  <Button Name="btnOk" />
  <CloseButton Name="btnClose" />
</Form>
