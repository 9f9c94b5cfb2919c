<?xml version="1.0" encoding="utf-8"?>
<!-- 基础资料规则设置 (IndustryTradeClient.BasicInfo.BusinessManage.BaseConfigForm / BaseConfigAction; opened by BaseConfigMenu) -->
<Form>
  <ListBox Name="listbox" />
  <HiddenField Name="hdMode" />
  <HiddenField Name="CurrentItemsIndex" />
  <Label Name="lbExplain" />
  <Label Name="lbUnitsExplain" />
  <RadioButton Name="rdlMode_Zero" />
  <RadioButton Name="rdlMode_One" />
  <RadioButton Name="rdlMode_Two" />
  <Button Name="HelpBt" />
  <Button Name="OkBt" />
  <Button Name="ExitBt" />
</Form>
