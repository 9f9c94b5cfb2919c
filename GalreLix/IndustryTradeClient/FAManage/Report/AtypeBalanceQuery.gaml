<?xml version="1.0" encoding="utf-8"?>
<!-- 科目余额表 (IndustryTradeClient.FAManage.Report.AtypeBalanceQueryForm / AtypeBalanceQueryAction; opened by AtypeBalanceMenu) -->
<Form>
  <TreeView Name="accountBook" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <XWSelectorEdit Name="atypeBegin" />
  <XWSelectorEdit Name="atypeEnd" />
  <CheckBox Name="chkAtype" />
  <DropDownEdit Name="ddeStartLevel" />
  <DropDownEdit Name="ddeEndLevel" />
  <DropDownEdit Name="ddeAtype" />
  <DropDownEdit Name="ddeAccountYear" />
  <DropDownEdit Name="ddeStartPeriod" />
  <DropDownEdit Name="ddeEndPeriod" />
  <TextEdit Name="txtBanaceLarger" />
  <TextEdit Name="txtBanaceLess" />
  <DropDownEdit Name="ddpCurrency" />
  <CheckBox Name="chkAccounte" />
  <CheckBox Name="chkNoMoney" />
  <CheckBox Name="chkNoData" />
  <Button Name="__button1" />
  <CloseButton Name="btnClose" />
</Form>
