<?xml version="1.0" encoding="utf-8"?>
<!-- 计件工资编辑Action (IndustryTradeClient.WAManage.BusinessManage.Data.GZPieceWorkEditForm / GZPieceWorkEditAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="lbTitle" />
  <XWSelectorEdit Name="txtEType" />
  <DateEdit Name="dtTime" />
  <XWSelectorEdit Name="seGX" />
  <NumberEdit Name="txtCost" />
  <NumberEdit Name="txtQty" />
  <TextEdit Name="txtTotal" />
  <TextEdit Name="txtComment" />
  <Button Name="btnOK" />
</Form>
