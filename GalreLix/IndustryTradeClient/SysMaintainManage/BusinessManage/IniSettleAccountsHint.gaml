<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.IniSettleAccountsHintForm / IniSettleAccountsHintAction; opened by IniSettleAccountsAction) -->
<Form>
  <HiddenField Name="retValue" />
  <Button Name="btnPeriodSet" />
  <Button Name="btnOk" />
  <CloseButton Name="btnCancel" />
</Form>
