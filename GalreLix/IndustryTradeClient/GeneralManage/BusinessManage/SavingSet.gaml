<?xml version="1.0" encoding="utf-8"?>
<!-- 银行期初录入 (IndustryTradeClient.GeneralManage.BusinessManage.SavingSetForm / SavingSetAction; opened by SavingSetMenu) -->
<Form>
  <SelectorEdit Name="baTypeId" />
  <NumberEdit Name="bankBalance" />
  <NumberEdit Name="bankNotRecTotal" />
  <NumberEdit Name="bankNotPayTotal" />
  <NumberEdit Name="bankAdjustBalance" />
  <Button Name="btnEntp" />
  <NumberEdit Name="compBalance" />
  <NumberEdit Name="compNotRecTotal" />
  <NumberEdit Name="compNotPayTotal" />
  <NumberEdit Name="compAdjustBalance" />
  <Button Name="btnBank" />
  <Button Name="btnHelp" />
  <Button Name="btnSave" />
  <CancelButton Name="btnCancel" />
</Form>
