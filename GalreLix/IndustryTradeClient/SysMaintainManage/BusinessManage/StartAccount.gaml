<?xml version="1.0" encoding="utf-8"?>
<!-- 启用账套 (IndustryTradeClient.SysMaintainManage.BusinessManage.StartAccountForm / StartAccountAction; opened by StartAccountMenu) -->
<Form>
  <Button Name="btnStart" />
  <CloseButton Name="__closeButton1" />
</Form>
