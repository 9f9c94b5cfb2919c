<?xml version="1.0" encoding="utf-8"?>
<!-- 账套修复 (IndustryTradeClient.SysMaintainManage.BusinessManage.UpdateSystemForm / UpdateSystemAction; opened by UpdateSystemMenu, LogOnAction) -->
<Form>
  <CMTitleLable Name="title" />
  <VPanel Name="show1" />
  <HPanel Name="label1" />
  <Label Name="lblContents" />
  <HPanel Name="label2" />
  <VSpacer Name="space1" />
  <HPanel Name="label3" />
  <VPanel Name="show2" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel1" />
</Form>
