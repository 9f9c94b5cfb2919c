<?xml version="1.0" encoding="utf-8"?>
<!-- 表单窗口 (IndustryTradeClient.SysMaintainManage.BusinessManage.PassTokenBindForm / PassTokenBindAction; opened by PassTokenAction) -->
<Form>
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
