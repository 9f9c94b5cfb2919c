<?xml version="1.0" encoding="utf-8"?>
<!-- 固资类别选择器代码 (CommonClient.Selector.FSelectorForm / FSelectorAction; opened by FTypeColumnSelector, FTypeSelector; the service gives queryParams, dataSource, treeList) -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CheckBox Name="chkMatch" />
  <SelectorEdit Name="edtFilter" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnSelect" />
  <Button Name="btnExit" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
</Form>
