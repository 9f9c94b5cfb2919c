<?xml version="1.0" encoding="utf-8"?>
<!-- 现金期初录入 (IndustryTradeClient.GeneralManage.BusinessManage.BeginCashSetForm / BeginCashSetAction; opened by BeginCashSetMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
