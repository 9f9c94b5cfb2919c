<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BuyManage.Report.BuyAdviceConfigForm / BuyAdviceConfigAction; opened by its own page) -->
<Form>
  <CheckBox Name="chkStockQty" />
  <CheckBox Name="chkSafeQty" />
  <CheckBox Name="chkBuyQty" />
  <CheckBox Name="chkSaleQty" />
  <CheckBox Name="chkSaleBill" />
  <CheckBox Name="chkSaleBackBill" />
  <CheckBox Name="chkCommissionBill" />
  <CheckBox Name="chkCommissionBackBill" />
  <CheckBox Name="chkOutLibBill" />
  <Button Name="btnOK" />
</Form>
