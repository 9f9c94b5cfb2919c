<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BasicInfo.BusinessManage.PtypePromotionPriceQueryCondForm / PtypePromotionPriceQueryCondAction; opened by its own page) -->
<Form>
  <DateEdit Name="billBeginDate" />
  <DateEdit Name="billEndDate" />
  <DateEdit Name="validBeginDate" />
  <DateEdit Name="validEndDate" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
