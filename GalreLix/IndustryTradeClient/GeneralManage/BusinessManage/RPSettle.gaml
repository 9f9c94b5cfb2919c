<?xml version="1.0" encoding="utf-8"?>
<!-- 出纳轧账 (IndustryTradeClient.GeneralManage.BusinessManage.RPSettleForm / RPSettleAction; opened by RPSettleMenu) -->
<Form>
  <DateEdit Name="settleDate" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
