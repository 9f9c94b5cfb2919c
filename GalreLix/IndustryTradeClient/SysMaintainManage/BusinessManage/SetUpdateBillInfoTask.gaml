<?xml version="1.0" encoding="utf-8"?>
<!-- 搜索设置 (IndustryTradeClient.SysMaintainManage.BusinessManage.SetUpdateBillInfoTaskForm / SetUpdateBillInfoTaskAction; opened by SetUpdateBillInfoTask) -->
<Form>
  <Label Name="DBName" />
  <SpinEdit Name="JG" />
  <TimeEdit Name="SJ" />
  <Button Name="__button1" />
  <Button Name="CloseAuto" />
</Form>
