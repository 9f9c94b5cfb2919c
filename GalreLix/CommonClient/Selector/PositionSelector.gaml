<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.PositionSelectorForm / PositionSelectorAction; opened by PositionSelector, SelectorIntf, FreeDomBaseSelecor; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <CheckBox Name="chkMatch" />
  <SelectorEdit Name="edtSearch" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <TextColumn DataField="checked" />
    <TextColumn DataField="inputqty" />
    <TextColumn DataField="qtyother" />
    <TextColumn DataField="qty" />
  </CMXWGrid>
  <Button Name="btnPreLevel" />
  <Button Name="btnSelectAll" />
  <Button Name="btnOK" />
  <Button Name="__button1" />
</Form>
