<?xml version="1.0" encoding="utf-8"?>
<!-- 配置销售最新价函数服务类点 (IndustryTradeClient.BasicInfo.BusinessManage.SetSaleAutoPriceForm / SetSaleAutoPriceAction; opened by its own page) -->
<Form>
  <VPanel Name="vpanle" />
  <Button Name="btnOk" />
  <Button Name="__button1" />
</Form>
