<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.SetUpBasicSelectForm / SetUpBasicSelectAction; opened by its own page) -->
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
