<?xml version="1.0" encoding="utf-8"?>
<!-- 出纳启用 (IndustryTradeClient.GeneralManage.BusinessManage.UnlockRPForm / UnlockRPAction; opened by UnlockRPMenu) -->
<Form>
  <Button Name="btnSave" />
  <CloseButton Name="btnCancel" />
</Form>
