<?xml version="1.0" encoding="utf-8"?>
<!-- 期初结账 (IndustryTradeClient.SysMaintainManage.BusinessManage.IniSettleAccountsForm / IniSettleAccountsAction; opened by IniSettleAccounts) -->
<Form>
  <Button Name="btniniAccounts" />
  <CloseButton Name="btnCancel" />
</Form>
