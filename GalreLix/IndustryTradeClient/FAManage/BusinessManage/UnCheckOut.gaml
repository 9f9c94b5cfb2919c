<?xml version="1.0" encoding="utf-8"?>
<!-- 反结账 (IndustryTradeClient.FAManage.BusinessManage.UnCheckOutForm / UnCheckOutAction; opened by UnCheckOutMenu) -->
<Form>
  <Label Name="lblHint" />
  <Label Name="lblPeriod" />
  <Button Name="btnOk" />
  <CancelButton Name="btnCancel" />
</Form>
