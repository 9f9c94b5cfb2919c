<?xml version="1.0" encoding="utf-8"?>
<!-- 自定义项1选择界面的事件和方法等 (CommonClient.Selector.Custom1SelectorForm / Custom1SelectorAction; opened by Custom1TypeColumnSelector, SelectorIntf, Custom1TypeSelector; the service gives queryParams, dataSource, treeList) -->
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
