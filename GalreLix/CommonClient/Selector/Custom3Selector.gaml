<?xml version="1.0" encoding="utf-8"?>
<!-- 物料类型选择器Service (CommonClient.Selector.Custom3SelectorForm / Custom3SelectorAction; opened by Custom3TypeColumnSelector, SelectorIntf, Custom3TypeSelector; the service gives queryParams, dataSource, treeList) -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Label Name="lblClassPath" />
  <CheckBox Name="chkMatch" />
  <SelectorEdit Name="edtFilter" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="c3typeid_c3usercode" />
  </CMXWGrid>
  <Button Name="btnSelect" />
  <Button Name="btnSelectAll" />
  <Button Name="btnAdd" />
  <Button Name="btnPreLevel" />
  <Button Name="btnExit" />
</Form>
