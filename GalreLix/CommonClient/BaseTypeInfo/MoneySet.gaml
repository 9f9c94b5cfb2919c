<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.MoneySetForm / MoneySetAction -->
<Form>
  <TextEdit Name="txtMoneyName" />
  <TextEdit Name="txtSymbol" />
  <NumberEdit Name="txtWucha" />
  <Button Name="btnSave" />
  <Button Name="__button1" />
  <HiddenField Name="hdforeignid" />
</Form>
