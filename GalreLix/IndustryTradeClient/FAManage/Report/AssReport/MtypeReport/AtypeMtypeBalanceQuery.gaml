<?xml version="1.0" encoding="utf-8"?>
<!-- 科目项目账 (IndustryTradeClient.FAManage.Report.AssReport.MtypeReport.AtypeMtypeBalanceQueryForm / AtypeMtypeBalanceQueryAction; opened by AtypeMtypeBalanceMenu, AtypeMtypeBalanceAction; the service gives queryParams) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <TreeView Name="mySummary" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <RadioButtonList Name="Period" />
  <VPanel Name="PeriodPanel" />
  <DropDownEdit Name="beginPeriodEdit" />
  <DropDownEdit Name="endPeriodEdit" />
  <VPanel Name="DayPanel" />
  <DateEdit Name="beginDayEdit" />
  <DateEdit Name="endDayEdit" />
  <XWSelectorEdit Name="edtAtype" />
  <CheckBox Name="chkAccount" />
  <Button Name="btnOk" />
  <CloseButton Name="btnClose" />
</Form>
