<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.BasicInfo.BusinessManage.CustomerAgreeMentPriceMakePriceForm / CustomerAgreeMentPriceMakePriceAction; opened by its own page) -->
<Form>
  <HPanel Name="vpanle" />
  <DropDownEdit Name="cmbPrice" />
  <DropDownEdit Name="cmbOperat" />
  <NumberEdit Name="edtPrice" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
