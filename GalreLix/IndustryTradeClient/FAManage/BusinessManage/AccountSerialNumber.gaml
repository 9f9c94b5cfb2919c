<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证自动编号 (IndustryTradeClient.FAManage.BusinessManage.AccountSerialNumberForm / AccountSerialNumberAction; opened by AccountSerialNumberMenu; the service gives queryParams) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <TextEdit Name="edtPeriod" />
  <VPanel Name="Check" />
  <Button Name="btnHelp" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel1" />
</Form>
