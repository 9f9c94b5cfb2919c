<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WAManage.BusinessManage.Setting.GZPieceWorkTemplateDetailEditForm / GZPieceWorkTemplateDetailEditAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="lbTitle" />
  <TextLabel Name="txtMBname" />
  <XWSelectorEdit Name="txtEname" />
  <XWSelectorEdit Name="seGX" />
  <NumberEdit Name="txtCost" />
  <NumberEdit Name="txtQty" />
  <TextEdit Name="txtTotal" />
  <Button Name="__button1" />
</Form>
