<?xml version="1.0" encoding="utf-8"?>
<!-- 常用工具 (IndustryTradeClient.WorkTable.BusinessManage.CustomSoftForm / CustomSoftAction; opened by its own page; the service gives useModule) -->
<Form>
  <HiddenField Name="useModule" Value="${useModule}" />
  <HPanel Name="panel" />
</Form>
