<?xml version="1.0" encoding="utf-8"?>
<!-- 项目供应商账 (IndustryTradeClient.FAManage.Report.AssReport.MtypeReport.MtypeVendorAccountQueryForm / MtypeVendorAccountQueryAction; opened by MtypeVendorAccountMenu) -->
<Form>
  <TreeView Name="accountBook" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <XWSelectorEdit Name="edtAtype" />
  <XWSelectorEdit Name="edtVendor" />
  <DropDownEdit Name="edtVendorLevel" />
  <TreeView Name="mtypeSelect" />
  <RadioButtonList Name="PeriodOrDate" />
  <VPanel Name="PeriodPanel" />
  <DropDownEdit Name="edtBeginPeriod" />
  <DropDownEdit Name="edtEndPeriod" />
  <VPanel Name="DatePanel" />
  <DateEdit Name="edtBeginDate" />
  <DateEdit Name="edtEndDate" />
  <CheckBox Name="chkAccount" />
  <SpinEdit Name="edtMtypeLastLevel" />
  <Button Name="btnSelect" />
  <Button Name="btnRemove" />
  <Button Name="btnAllSelect" />
  <Button Name="btnAllRemove" />
  <ListBox Name="lstMtype" />
  <Button Name="btnOk" />
  <CloseButton Name="btnClose" />
</Form>
