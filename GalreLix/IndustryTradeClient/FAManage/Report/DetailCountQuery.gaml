<?xml version="1.0" encoding="utf-8"?>
<!-- 明细分类账 (IndustryTradeClient.FAManage.Report.DetailCountQueryForm / DetailCountQueryAction; opened by DetailCountMenu) -->
<Form>
  <TreeView Name="accountBook" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <XWSelectorEdit Name="atypeBegin" />
  <XWSelectorEdit Name="atypeEnd" />
  <RadioButtonList Name="Period" />
  <HPanel Name="BeginPeriod" />
  <DropDownEdit Name="beginPeriodEdit" />
  <HPanel Name="EndPeriod" />
  <DropDownEdit Name="endPeriodEdit" />
  <HPanel Name="BeginDay" />
  <DateEdit Name="beginDayEdit" />
  <HPanel Name="EndDay" />
  <DateEdit Name="endDayEdit" />
  <DropDownEdit Name="CheckWaiBiName" />
  <CheckBox Name="isAccounte" />
  <CheckBox Name="isNoDataShow" />
  <CheckBox Name="isMerge" />
  <Button Name="btnOk" />
  <CloseButton Name="btnClose" />
</Form>
