<?xml version="1.0" encoding="utf-8"?>
<!-- 总分类账查询条件 (IndustryTradeClient.FAManage.Report.ClassCountQueryForm / ClassCountQueryAction) -->
<Form>
  <TreeView Name="accountBook" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <XWSelectorEdit Name="atypeBegin" />
  <XWSelectorEdit Name="atypeEnd" />
  <CheckBox Name="chkShowAtype" />
  <DropDownEdit Name="cmbBeginLevel" />
  <DropDownEdit Name="cmbEndLevel" />
  <DropDownEdit Name="cmbBeginPeriod" />
  <DropDownEdit Name="cmbEndPeriod" />
  <DropDownEdit Name="CheckWaiBiName" />
  <RadioButtonList Name="rblShowGroup" />
  <CheckBox Name="chkAccount" />
  <CheckBox Name="chkShowControl" />
  <CheckBox Name="chkNoData" />
  <Button Name="btnOk" />
</Form>
