<?xml version="1.0" encoding="utf-8"?>
<!-- 界面行动控制 (IndustryTradeClient.SysMaintainManage.BusinessManage.AdvancedConfigForm / AdvancedConfigAction; opened by its own page) -->
<Form>
  <PageControl Name="pgMain" />
  <TabPage Name="tbPublic" />
  <RadioButtonList Name="rbDefaultStock" />
  <RadioButtonList Name="rbVoucherSummary" />
  <CheckBox Name="chkUseUD34" />
  <CheckBox Name="chkUsePtypeImagePrint" />
  <CheckBox Name="chkBarCodeRepeat" />
  <CheckBox Name="chkManageBillDate" />
  <CheckBox Name="chkCanModifyBillEtype" />
  <CheckBox Name="chkUseBaseSelectorTree" />
  <CheckBox Name="chkUseReportFilter" />
  <TabPage Name="tbJxc" />
  <CheckBox Name="chkSaleOrderUseCreditControl" />
  <CheckBox Name="chkSaleOrderCheckMinSalePrice" />
  <CheckBox Name="chkCanSaleOverdue" />
  <Image Name="imgCanSaleOverdue" />
  <CheckBox Name="chkSalePriceZero" />
  <Image Name="imgSalePriceZero" />
  <CheckBox Name="chkBuyPriceZero" />
  <Image Name="imgBuyPriceZero" />
  <CheckBox Name="chkCheckBillGatheringDate" />
  <Image Name="imgBillGatheringDate" />
  <Button Name="btnClose" />
</Form>
