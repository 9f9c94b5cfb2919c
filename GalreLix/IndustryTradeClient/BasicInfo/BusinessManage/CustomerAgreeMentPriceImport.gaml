<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BasicInfo.BusinessManage.CustomerAgreeMentPriceImportForm / CustomerAgreeMentPriceImportAction; opened by its own page) -->
<Form>
  <ButtonEdit Name="edit" />
  <Label Name="lblHint" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
