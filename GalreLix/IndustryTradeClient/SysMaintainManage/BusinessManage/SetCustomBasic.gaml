<?xml version="1.0" encoding="utf-8"?>
<!-- 单据预设值 (IndustryTradeClient.SysMaintainManage.BusinessManage.SetCustomBasicForm / SetCustomBasicAction; opened by its own page) -->
<Form>
  <Label Name="label1" />
  <TreeView Name="tvList" />
  <CMXWGrid Name="grid" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
  <Button Name="__button5" />
</Form>
