<?xml version="1.0" encoding="utf-8"?>
<!-- 科目客户账 (IndustryTradeClient.FAManage.Report.AssReport.CustomerReport.AtypeCustomerBalanceQueryForm / AtypeCustomerBalanceQueryAction; opened by AtypeCustomerBalanceMenu, AtypeCustomerBalanceAction; the service gives queryParams) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <TreeView Name="mySummary" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <XWSelectorEdit Name="edtAtype" />
  <DropDownEdit Name="edtForeign" />
  <CheckBox Name="chkAccount" />
  <RadioButtonList Name="Period" />
  <VPanel Name="PeriodPanel" />
  <DropDownEdit Name="beginPeriodEdit" />
  <DropDownEdit Name="endPeriodEdit" />
  <VPanel Name="DayPanel" />
  <DateEdit Name="beginDayEdit" />
  <DateEdit Name="endDayEdit" />
  <TreeView Name="tvXType" />
  <Button Name="btnSelect" />
  <Button Name="btnRemove" />
  <Button Name="btnAllSelect" />
  <Button Name="btnAllRemove" />
  <SpinEdit Name="edtLevel" />
  <ListBox Name="lbSelected" />
  <Button Name="btnOk" />
  <CloseButton Name="btnClose" />
</Form>
