<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.SelectPriceSCForm / SelectPriceSCAction; opened by its own page; the service gives queryParams, dataSource, treeList) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <HiddenField Name="retRecords" />
  <Label Name="lblCondition" />
  <Label Name="lblCondition1" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnSelectClick" />
  <Button Name="btnCloseClick" />
  <TreeView Name="BaseInfoTree" DataSource="${treeList}" />
</Form>
