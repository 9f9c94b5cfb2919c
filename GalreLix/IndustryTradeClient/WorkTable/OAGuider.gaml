<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.OAGuiderForm / OAGuiderAction; opened by its own page; the service gives JxcPeriod) -->
<Form>
  <HiddenField Name="JxcPeriod" Value="${JxcPeriod}" />
  <CMNavigationBar1 Name="leftBar" />
  <CheckBox Name="LandOpen" />
  <CMMessagePanel Name="messagePanel" />
  <Image Name="__image1" />
</Form>
