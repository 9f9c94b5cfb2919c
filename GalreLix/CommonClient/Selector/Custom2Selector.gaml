<?xml version="1.0" encoding="utf-8"?>
<!-- 客户2选择界面服务 (CommonClient.Selector.Custom2SelectorForm / Custom2SelectorAction; opened by Custom2TypeSelector, SelectorIntf, Custom2TypeColumnSelector; the service gives queryParams, dataSource, treeList) -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Label Name="lblClassPath" />
  <CheckBox Name="chkMatch" />
  <SelectorEdit Name="edtFilter" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
  <CheckBox Name="chkExpandAll" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="stypeid_susercode" />
  </CMXWGrid>
  <Button Name="btnSelect" />
  <Button Name="btnSelectAll" />
  <Button Name="btnAdd" />
  <Button Name="btnPreLevel" />
  <Button Name="btnExit" />
</Form>
