<?xml version="1.0" encoding="utf-8"?>
<!-- 项目多栏账 (IndustryTradeClient.FAManage.Report.AssReport.MtypeReport.MtypeMutilColBalanceQueryForm / MtypeMutilColBalanceQueryAction; opened by MtypeMutilColBalanceMenu, MtypeMutilColBalanceAction; the service gives queryParams) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <TreeView Name="mySummary" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <TreeView Name="myAtype" />
  <RadioButtonList Name="Period" />
  <VPanel Name="PeriodPanel" />
  <DropDownEdit Name="beginPeriodEdit" />
  <DropDownEdit Name="endPeriodEdit" />
  <VPanel Name="DayPanel" />
  <DateEdit Name="beginDayEdit" />
  <DateEdit Name="endDayEdit" />
  <XWSelectorEdit Name="edtMtype" />
  <CheckBox Name="chkAccount" />
  <Button Name="btnAddAType" />
  <Button Name="btnEditAType" />
  <Button Name="btnDeleteAType" />
  <Button Name="btnOk" />
  <CancelButton Name="btnClose" />
</Form>
