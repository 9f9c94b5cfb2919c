<?xml version="1.0" encoding="utf-8"?>
<!-- 系统重建 (IndustryTradeClient.SysMaintainManage.BusinessManage.CMSystemRebuildForm / CMSystemRebuildAction; opened by BusinessManageMenu) -->
<Form Title="系统重建">
  <Image Name="cmsq" />
  <Image Name="gm" />
  <CheckBox Name="chkIniData" />
  <VPanel Name="GmManager">
    <CheckBox Name="chkGMData" />
    <CheckBox Name="chkOrders" />
    <CheckBox Name="chkCheckedOrders" />
    <CheckBox Name="chkDraft" />
    <CheckBox Name="chkPriceTrack" />
  </VPanel>
  <CheckBox Name="chkAllApply" />
  <CheckBox Name="chkApplyDone" />
  <CheckBox Name="chkApplyUnDone" />
  <CheckBox Name="chkAllTask" />
  <CheckBox Name="chkTaskDone" />
  <CheckBox Name="chkTaskUnDone" />
  <CheckBox Name="chkAllMsg" />
  <CheckBox Name="chkMsgRead" />
  <CheckBox Name="chkMsgUnRead" />
  <CheckBox Name="chkAllSchedule" />
  <Button Name="btnOk" />
</Form>
