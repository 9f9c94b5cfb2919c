<?xml version="1.0" encoding="utf-8"?>
<!-- 资产类别设置表格相关操作 (IndustryTradeClient.PAManage.BusinessManage.AddAndUpdateFixedBaseOptionForm / AddAndUpdateFixedBaseOptionAction; opened by FixedAssetBaseOptionAction) -->
<Form>
  <VPanel Name="p1" />
  <TextEdit Name="lbmc" />
  <VPanel Name="p2" />
  <TextEdit Name="zjfsmc" />
  <RadioButtonList Name="zjfs" />
  <XWSelectorEdit Name="zjkm" />
  <VPanel Name="p3" />
  <TextEdit Name="syzkmc" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
