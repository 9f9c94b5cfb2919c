<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.Custom4SelectorForm / Custom4SelectorAction; opened by SelectorIntf, Custom4TypeColumnSelector, Custom4TypeSelector; the service gives queryParams, dataSource, treeList) -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Label Name="lblClassPath" />
  <CheckBox Name="chkMatch" />
  <SelectorEdit Name="edtFilter" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="c4typeid_c4usercode" />
  </CMXWGrid>
  <Button Name="btnSelect" />
  <Button Name="btnSelectAll" />
  <Button Name="btnAdd" />
  <Button Name="btnPreLevel" />
  <Button Name="btnExit" />
</Form>
