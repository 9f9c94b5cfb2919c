<?xml version="1.0" encoding="utf-8"?>
<!-- 出纳反轧账 (IndustryTradeClient.GeneralManage.BusinessManage.RPUnSettleForm / RPUnSettleAction; opened by RPUnSettleMenu) -->
<Form>
  <Button Name="__button1" />
</Form>
