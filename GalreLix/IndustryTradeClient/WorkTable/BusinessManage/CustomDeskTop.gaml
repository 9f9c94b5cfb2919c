<?xml version="1.0" encoding="utf-8"?>
<!-- 自定义桌面的方法 (IndustryTradeClient.WorkTable.BusinessManage.CustomDeskTopForm / CustomDeskTopAction; opened by GraspMainWindowsAction, OAGuiderAction) -->
<Form>
  <HBlock Name="mainPanel" />
  <HPanel Name="pagePanel" />
  <HPanel Name="panel" />
</Form>
