<?xml version="1.0" encoding="utf-8"?>
<!-- 月结核算 (IndustryTradeClient.SysMaintainManage.BusinessManage.MonthFinalSettleAccountsForm / MonthFinalSettleAccountsAction) -->
<Form Title="月结核算">
  <CheckBox Name="chkAutoImprove" />
  <CheckBox Name="chkCostCarryOver" />
  <Button Name="btnFinalAccounts" />
  <Button Name="btnLookAccessory" />
  <Button Name="btnCalcCost" />
  <HSpacer Name="hspacer" />
  <CloseButton Name="btnCancel" />
</Form>
