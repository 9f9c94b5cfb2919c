<?xml version="1.0" encoding="utf-8"?>
<!-- 升级补丁 (IndustryTradeClient.SysMaintainManage.BusinessManage.UpdateAccForm / UpdateAccAction; opened by UpdateAccMenu) -->
<Form>
  <HiddenField Name="commandText" />
  <CMTitleLable Name="title" />
  <HPanel Name="label2" />
  <VSpacer Name="space1" />
  <HPanel Name="label3" />
  <TextEdit Name="fileName" />
  <Button Name="DoFileDailog" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel1" />
</Form>
