<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.SetRelationBasicForm / SetRelationBasicAction; opened by its own page) -->
<Form>
  <Label Name="label1" />
  <TreeView Name="tvList" />
  <CMXWGrid Name="grid" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
</Form>
