<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证类型选择器的事件和方法等 (CommonClient.Selector.BillSelectorForm / BillSelectorAction; opened by VchNameSelector, SelectorIntf, VchTypeSelector; the service gives queryParams, dataSource, treeList) -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Label Name="lblClassPath" />
  <CheckBox Name="chkMatch" />
  <SelectorEdit Name="edtFilter" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnSelect" />
  <Button Name="btnSelectAll" />
  <Button Name="btnAdd" />
  <Button Name="btnPreLevel" />
  <Button Name="btnExit" />
</Form>
