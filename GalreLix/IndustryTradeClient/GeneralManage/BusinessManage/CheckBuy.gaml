<?xml version="1.0" encoding="utf-8"?>
<!-- 支票购入 (IndustryTradeClient.GeneralManage.BusinessManage.CheckBuyForm / CheckBuyAction; opened by its own page) -->
<Form>
  <XWSelectorEdit Name="aTypeId" />
  <DropDownEdit Name="checkType" />
  <TextEdit Name="startNo" />
  <TextEdit Name="endNo" />
  <TextEdit Name="user" />
  <DateEdit Name="buytime" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
