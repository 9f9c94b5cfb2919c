<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.SubPage.AccountsManageForm / AccountsManageAction; opened by AccountsManageAction) -->
<Form>
  <Image Name="arrowImage" />
</Form>
