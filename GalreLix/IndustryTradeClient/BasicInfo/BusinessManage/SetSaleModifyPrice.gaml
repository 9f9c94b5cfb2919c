<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BasicInfo.BusinessManage.SetSaleModifyPriceForm / SetSaleModifyPriceAction; opened by its own page) -->
<Form>
  <VPanel Name="vpanel" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
