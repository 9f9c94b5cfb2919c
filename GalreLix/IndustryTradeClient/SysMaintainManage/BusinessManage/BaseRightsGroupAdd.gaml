<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.BaseRightsGroupAddForm / BaseRightsGroupAddAction; opened by BaseRightsSetNewAction) -->
<Form>
  <TextEdit Name="GroupName" />
  <MemoEdit Name="Comment" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
