<?xml version="1.0" encoding="utf-8"?>
<!-- 业务辅助类型选择器 (CommonClient.Selector.OTypeSelectorForm / OTypeSelectorAction; opened by SelectorIntf, FreeDomBaseSelecor, OTypeSelector; the service gives queryParams, dataSource, treeList) -->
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
  <Button Name="btnDelete" />
  <Button Name="btnModidy" />
  <Button Name="btnPreLevel" />
  <Button Name="btnExit" />
</Form>
