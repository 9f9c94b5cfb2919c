<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.WSelectorForm / WSelectorAction; opened by SelectorIntf, WTypeSelector, FreeDomBaseSelecor; the service gives queryParams, treeList) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Button Name="btnSelect" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
</Form>
