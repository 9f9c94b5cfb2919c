<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.SubPage.AppCenterForm / AppCenterAction; opened by its own page) -->
<Form>
  <VPanel Name="vpanle" />
</Form>
