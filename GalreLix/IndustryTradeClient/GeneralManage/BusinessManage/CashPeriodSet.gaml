<?xml version="1.0" encoding="utf-8"?>
<!-- 设置启用期间 (IndustryTradeClient.GeneralManage.BusinessManage.CashPeriodSetForm / CashPeriodSetAction; opened by CashPeriodSetMenu; the service gives dataSource) -->
<Form>
  <DropDownEdit Name="edtMonth" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnOK" />
</Form>
