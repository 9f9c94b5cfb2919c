<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WAManage.BusinessManage.Setting.GZPersonTaxRateGroupEditForm / GZPersonTaxRateGroupEditAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="txtTitle" />
  <TextEdit Name="txtFullName" />
  <Button Name="btnOK" />
</Form>
