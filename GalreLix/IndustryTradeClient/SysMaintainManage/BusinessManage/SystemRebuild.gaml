<?xml version="1.0" encoding="utf-8"?>
<!-- 系统重建 (IndustryTradeClient.SysMaintainManage.BusinessManage.SystemRebuildForm / SystemRebuildAction; opened by its own page) -->
<Form>
  <Image Name="cmsq" />
  <Image Name="gm" />
  <PageControl Name="pgMain" />
  <TabPage Name="rebuildMessage" />
  <TabPage Name="rebuildOption" />
  <CheckBox Name="ckbClearStart" />
  <CheckBox Name="ckbClearDraft" />
  <HPanel Name="hpnlCmsq" />
  <DropDownEdit Name="ddlSelectionCash" />
  <DropDownEdit Name="ddlSelection" />
  <DropDownEdit Name="ddlApp" />
  <DropDownEdit Name="ddlTast" />
  <DropDownEdit Name="ddlInfo" />
  <DropDownEdit Name="ddlCalendar" />
  <Button Name="btnOk" />
</Form>
