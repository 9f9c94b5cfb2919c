<?xml version="1.0" encoding="utf-8"?>
<!-- 期初反结账 (IndustryTradeClient.SysMaintainManage.BusinessManage.IniReSettleAccountsForm / IniReSettleAccountsAction; opened by IniReSettleAccounts) -->
<Form>
  <Button Name="btnIniReAccount" />
  <CloseButton Name="btnCancel" />
</Form>
