<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商三栏账 (IndustryTradeClient.FAManage.Report.AssReport.VendorReport.VendorThreeColBalanceQueryForm / VendorThreeColBalanceQueryAction; opened by VendorThreeColBalanceMenu, VendorThreeColBalanceAction; the service gives queryParams) -->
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
  <XWSelectorEdit Name="edtBtype" />
  <DropDownEdit Name="edtForeign" />
  <CheckBox Name="chkAccount" />
  <Button Name="btnOk" />
  <CloseButton Name="btnClose" />
</Form>
