<?xml version="1.0" encoding="utf-8"?>
<!-- 取消对账 (IndustryTradeClient.GeneralManage.BusinessManage.CancelCheckForm / CancelCheckAction) -->
<Form>
  <HiddenField Name="retRecords" />
  <DateEdit Name="checkdate" />
  <DateEdit Name="enddate" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
