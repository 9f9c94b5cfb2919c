<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.Subject.MultiSettledForm / MultiSettledAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="LbTitle" />
  <CMXWGrid Name="MainGrid">
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <NumberColumn DataField="total" />
  </CMXWGrid>
  <Button Name="btnOk" />
  <Button Name="btnCancel" />
</Form>
