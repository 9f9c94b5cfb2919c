<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.SerialNumRulesForm / SerialNumRulesAction; opened by SerialNumRules, BatchInputSNAction; the service gives treeList) -->
<Form>
  <HPanel Name="hpanel1" />
  <Button Name="btnAdd" />
  <Button Name="btnModify" />
  <Button Name="btnDelete" />
  <Button Name="btnDefault" />
  <Button Name="btnSave" />
  <Button Name="btnCancel" />
  <CMTitleLable Name="lblBillName" />
  <TreeView Name="tvTree" DataSource="${treeList}" />
  <PageControl Name="pgMain" />
  <TabPage Name="tpmode" />
  <DropDownEdit Name="dp1" />
  <DropDownEdit Name="dp3" />
  <DropDownEdit Name="dp5" />
  <DropDownEdit Name="dp7" />
  <DropDownEdit Name="dp9" />
  <DropDownEdit Name="dp2" />
  <DropDownEdit Name="dp4" />
  <DropDownEdit Name="dp6" />
  <DropDownEdit Name="dp8" />
  <DropDownEdit Name="dp10" />
  <Label Name="lblSimple" />
  <TabPage Name="tpSetnumber" />
  <RadioButtonList Name="radioList2" />
</Form>
