<?xml version="1.0" encoding="utf-8"?>
<!-- 进销存期末反结账 (IndustryTradeClient.SysMaintainManage.BusinessManage.ContraMonthFinalAccountsForm / ContraMonthFinalAccountsAction; opened by ContraMonthFinalAccountsMenu) -->
<Form>
  <Button Name="btnOk" />
  <CloseButton Name="btnCancel" />
</Form>
