<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.WPSelectorForm / WPSelectorAction; opened by SelectorIntf, WPTypeSelector, FreeDomBaseSelecor; the service gives queryParams, dataSource, treeList) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
</Form>
