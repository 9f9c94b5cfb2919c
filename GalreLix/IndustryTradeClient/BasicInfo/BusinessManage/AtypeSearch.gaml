<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BasicInfo.BusinessManage.AtypeSearchForm / AtypeSearchAction; opened by its own page) -->
<Form>
  <TextEdit Name="lblName" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
