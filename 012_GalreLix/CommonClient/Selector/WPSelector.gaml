<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.WPSelectorForm / WPSelectorAction; opened by SelectorIntf, WPTypeSelector, FreeDomBaseSelecor; the service gives queryParams, treeList) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Button Name="btnSelect" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
</Form>
