<?xml version="1.0" encoding="utf-8"?>
<!-- 子导航菜单 (IndustryTradeClient.SystemInfo.SubPage.TopManageForm / TopManageAction; the main window's topRun) -->
<Form>
  <HBlock Name="mainPanel" />
</Form>
