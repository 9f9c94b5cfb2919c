<?xml version="1.0" encoding="utf-8"?>
<!-- 安全钥匙 (IndustryTradeClient.SysMaintainManage.BusinessManage.PassTokenForm / PassTokenAction; opened by PassTokenMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
</Form>
