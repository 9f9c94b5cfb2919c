<?xml version="1.0" encoding="utf-8"?>
<!-- 期末结账 (IndustryTradeClient.FAManage.BusinessManage.CheckOutForm / CheckOutAction; opened by CheckOutMenu) -->
<Form>
  <Label Name="lblHint" />
  <Label Name="lblPeriod" />
  <Label Name="lblRedHint" />
  <Button Name="btnOk" />
  <CancelButton Name="btnCancel" />
</Form>
