<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.PreviewAtypeForm / PreviewAtypeAction; opened by its own page; the service gives treeList) -->
<Form>
  <TreeView Name="tvAtype" DataSource="${treeList}" />
  <Button Name="__button1" />
</Form>
