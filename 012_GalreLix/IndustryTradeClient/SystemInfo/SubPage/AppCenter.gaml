<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.SubPage.AppCenterForm / AppCenterAction; opened by AppCenterAction) -->
<Form>
  <VPanel Name="vpanle" />
</Form>
