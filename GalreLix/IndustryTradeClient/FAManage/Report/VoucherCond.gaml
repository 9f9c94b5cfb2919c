<?xml version="1.0" encoding="utf-8"?>
<!-- 序时簿 (IndustryTradeClient.FAManage.Report.VoucherCondForm / VoucherCondAction; opened by TallyBookMenu, VoucherSearchMenu; the service gives queryParams) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <TreeView Name="mySummary" />
  <RadioButton Name="btnByPeriod" />
  <RadioButton Name="btnByDate" />
  <HPanel Name="BeginPeriod" />
  <DropDownEdit Name="beginPeriodEdit" />
  <HPanel Name="EndPeriod" />
  <DropDownEdit Name="endPeriodEdit" />
  <HPanel Name="BeginDay" />
  <DateEdit Name="beginDayEdit" />
  <HPanel Name="EndDay" />
  <DateEdit Name="endDayEdit" />
  <DropDownEdit Name="ddedtVoucherType" />
  <NumberEdit Name="edtStartNo" />
  <NumberEdit Name="edtEndNo" />
  <CheckBox Name="isDetailIsVisible" />
  <HPanel Name="Detail1" />
  <XWSelectorEdit Name="btype" />
  <XWSelectorEdit Name="etype" />
  <XWSelectorEdit Name="dtype" />
  <XWSelectorEdit Name="mtype" />
  <CheckBox Name="isVisibleAllAccount" />
  <SelectorEdit Name="make_etype" />
  <SelectorEdit Name="check_etype" />
  <SelectorEdit Name="account_etype" />
  <HPanel Name="Detail2" />
  <XWSelectorEdit Name="atype" />
  <DropDownEdit Name="cmbForeign" />
  <DropDownEdit Name="debit" />
  <DropDownEdit Name="lend" />
  <Button Name="__button1" />
</Form>
