<?xml version="1.0" encoding="utf-8"?>
<!-- 部门多栏账 (IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport.DepartmentMutilColBalanceQueryForm / DepartmentMutilColBalanceQueryAction; opened by DepartmentMutilColBalanceMenu, DepartmentMutilColBalanceAction; the service gives queryParams) -->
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
  <XWSelectorEdit Name="edtDepartment" />
  <CheckBox Name="chkAccount" />
  <Button Name="btnAddAType" />
  <Button Name="btnEditAType" />
  <Button Name="btnDeleteAType" />
  <Button Name="btnOk" />
  <CancelButton Name="btnClose" />
</Form>
