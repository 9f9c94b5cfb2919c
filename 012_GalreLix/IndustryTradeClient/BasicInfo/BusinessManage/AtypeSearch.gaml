<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BasicInfo.BusinessManage.AtypeSearchForm / AtypeSearchAction; opened by AtypeSearchAction) -->
<Form>
  <TextEdit Name="lblName" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
