<?xml version="1.0" encoding="utf-8"?>
<!-- 工厂日历设置 (IndustryTradeClient.BasicInfo.BusinessManage.FactoryCalendarForm / FactoryCalendarAction; opened by its own page) -->
<Form>
  <Memorandum Name="memorandum" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
