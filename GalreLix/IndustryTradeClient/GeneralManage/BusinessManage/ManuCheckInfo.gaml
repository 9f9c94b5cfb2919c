<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.GeneralManage.BusinessManage.ManuCheckInfoForm / ManuCheckInfoAction; opened by its own page) -->
<Form>
  <NumberEdit Name="dailyDebit" />
  <NumberEdit Name="dailyLend" />
  <NumberEdit Name="checkLend" />
  <NumberEdit Name="checkDebit" />
  <Label Name="memoLabal" />
  <Button Name="btnOK" />
</Form>
