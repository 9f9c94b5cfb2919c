<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.WSelectorForm / WSelectorAction; opened by SelectorIntf, WTypeSelector, FreeDomBaseSelecor; the service gives queryParams, dataSource, treeList) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
</Form>
