<?xml version="1.0" encoding="utf-8"?>
<!-- 项目损益表 (IndustryTradeClient.FAManage.Report.DepartLossProfitQueryForm / DepartLossProfitQueryAction; opened by MtypeLossProfitMenu, DepartLossProfitMenu; the service gives treeList) -->
<Form>
  <DropDownEdit Name="cmbBeginPeriod" />
  <DropDownEdit Name="cmbEndPeriod" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CheckBox Name="chContainNotAccount" />
  <CheckBox Name="chkHideZero" />
  <Button Name="__button1" />
</Form>
