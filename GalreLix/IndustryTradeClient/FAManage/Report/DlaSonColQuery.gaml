<?xml version="1.0" encoding="utf-8"?>
<!-- 多栏账 (IndustryTradeClient.FAManage.Report.DlaSonColQueryForm / DlaSonColQueryAction; opened by DlanSonColMenu) -->
<Form>
  <TreeView Name="accountBook" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <TreeView Name="myAtype" />
  <RadioButtonList Name="Period" />
  <HPanel Name="BeginPeriod" />
  <DropDownEdit Name="beginPeriodEdit" />
  <VSpacer Name="PeriodVSpacer" />
  <HPanel Name="EndPeriod" />
  <DropDownEdit Name="endPeriodEdit" />
  <HPanel Name="BeginDay" />
  <DateEdit Name="beginDayEdit" />
  <VSpacer Name="DayVSpacer" />
  <HPanel Name="EndDay" />
  <DateEdit Name="endDayEdit" />
  <VSpacer Name="CurrencyVSpacer" />
  <DropDownEdit Name="ddpCurrency" />
  <CheckBox Name="cbxAccount" />
  <CheckBox Name="cbxShowYe" />
  <CheckBox Name="cbxIncludeOpposite" />
  <CheckBox Name="chkHideZeroColumn" />
  <Button Name="btnAtypeAdd" />
  <Button Name="btnAtypeModify" />
  <Button Name="btnAtypeDelect" />
  <Button Name="btnOK" />
</Form>
