<?xml version="1.0" encoding="utf-8"?>
<!-- 外    币 (CommonClient.Selector.UseForeignCurrencyForm / UseForeignCurrencyAction; opened by UseForeignCurrencyMenu, SelectorIntf, ForeignCurrencySelector) -->
<Form>
  <HiddenField Name="isallowWb" />
  <HiddenField Name="retRecords" />
  <CMXWGrid Name="gridset" />
  <Button Name="btnAdd" />
  <Button Name="btnupdate" />
  <Button Name="btndelete" />
  <CMXWGrid Name="gridExchangeRate" />
  <Button Name="btnUpdateRate" />
  <Button Name="btnSelect" />
  <Button Name="btnHelp" />
  <Button Name="btnCancel" />
</Form>
