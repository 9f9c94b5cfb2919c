<?xml version="1.0" encoding="utf-8"?>
<!-- 出纳反启用 (IndustryTradeClient.GeneralManage.BusinessManage.LockRPForm / LockRPAction; opened by LockRPMenu) -->
<Form>
  <Button Name="btnSave" />
  <CloseButton Name="btnCancel" />
</Form>
