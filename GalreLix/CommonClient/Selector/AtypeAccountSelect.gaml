<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.AtypeAccountSelectForm / AtypeAccountSelectAction; opened by its own page) -->
<Form>
  <HiddenField Name="SubjectDiary" />
  <PageControl Name="pageControl" />
  <TreeView Name="treeView1" />
  <TreeView Name="treeView2" />
  <TreeView Name="treeView3" />
  <TreeView Name="treeView4" />
  <TreeView Name="treeView5" />
  <Button Name="btnOk" />
  <CloseButton Name="btnClose" />
</Form>
