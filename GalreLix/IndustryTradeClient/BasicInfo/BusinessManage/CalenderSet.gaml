<?xml version="1.0" encoding="utf-8"?>
<!-- 交易日历设置 (IndustryTradeClient.BasicInfo.BusinessManage.CalenderSetForm / CalenderSetAction; opened by its own page) -->
<Form>
  <DateEdit Name="startdate" />
  <DateEdit Name="enddate" />
  <CheckBox Name="wk7" />
  <CheckBox Name="wk1" />
  <CheckBox Name="wk2" />
  <CheckBox Name="wk3" />
  <CheckBox Name="wk4" />
  <CheckBox Name="wk5" />
  <CheckBox Name="wk6" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
