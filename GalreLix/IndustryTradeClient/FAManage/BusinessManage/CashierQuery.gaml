<?xml version="1.0" encoding="utf-8"?>
<!-- 出纳签字 (IndustryTradeClient.FAManage.BusinessManage.CashierQueryForm / CashierQueryAction; opened by CashierMenu) -->
<Form>
  <DropDownEdit Name="ddlMonth" />
  <CheckBox Name="chkCashier" />
  <OkButton Name="__okButton1" />
</Form>
