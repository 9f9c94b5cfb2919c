<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.GraspMainWindowsForm / GraspMainWindowsAction; opened by its own page) -->
<Form>
  <HPanel Name="childPanel" />
  <Run Name="childRun" />
</Form>
