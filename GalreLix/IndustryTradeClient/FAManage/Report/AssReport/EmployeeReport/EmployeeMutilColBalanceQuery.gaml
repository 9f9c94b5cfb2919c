<?xml version="1.0" encoding="utf-8"?>
<!-- 职员多栏账 (IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport.EmployeeMutilColBalanceQueryForm / EmployeeMutilColBalanceQueryAction; opened by EmployeeMutilColBalanceMenu, EmployeeMutilColBalanceAction; the service gives queryParams) -->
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
  <XWSelectorEdit Name="edtEmployee" />
  <CheckBox Name="chkAccount" />
  <Button Name="btnAddAType" />
  <Button Name="btnEditAType" />
  <Button Name="btnDeleteAType" />
  <Button Name="btnOk" />
  <CancelButton Name="btnClose" />
</Form>
