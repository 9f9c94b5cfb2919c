<?xml version="1.0" encoding="utf-8"?>
<!-- 客户项目分析 (IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.CustomerMtypeAnalysisConditionForm / CustomerMtypeAnalysisConditionAction; opened by CustomerMtypeAnalysisMenu, CustomerMtypeAnalysisAction) -->
<Form>
  <TreeView Name="accountBook" />
  <Button Name="btnAdd" />
  <Button Name="btnSave" />
  <Button Name="btnDelete" />
  <XWSelectorEdit Name="edtAtype" />
  <CheckBox Name="chkInit" />
  <CheckBox Name="chkDebit" />
  <CheckBox Name="chkLend" />
  <CheckBox Name="chkBalance" />
  <RadioButtonList Name="rblTimeBy" />
  <VPanel Name="pnlPeriod" />
  <DropDownEdit Name="cmbBeginPeriod" />
  <DropDownEdit Name="cmbEndPeriod" />
  <VPanel Name="pnlDate" />
  <DateEdit Name="edtBeginDate" />
  <DateEdit Name="edtEndDate" />
  <CheckBox Name="chkUnAccountVoucher" />
  <DropDownEdit Name="cmbLevel" />
  <SpinEdit Name="edtLevel" />
  <TreeView Name="tvXtype" />
  <Button Name="btnSelect" />
  <Button Name="btnRemove" />
  <Button Name="btnSelectAll" />
  <Button Name="btnRemoveAll" />
  <ListBox Name="lbSelected" />
  <Button Name="btnOk" />
</Form>
