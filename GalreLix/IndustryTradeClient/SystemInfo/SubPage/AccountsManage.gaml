<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.SubPage.AccountsManageForm / AccountsManageAction; opened by its own page) -->
<Form>
  <Image Name="arrowImage" />
</Form>
