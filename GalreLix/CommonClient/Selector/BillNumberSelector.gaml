<?xml version="1.0" encoding="utf-8"?>
<!-- 单据编号查看 (CommonClient.Selector.BillNumberSelectorForm / BillNumberSelectorAction; opened by BillNumber1Selector) -->
<Form>
  <HiddenField Name="retRecords" />
  <Label Name="BillTypeName" />
  <Label Name="lblSpacer" />
  <TextEdit Name="BillNumber" />
  <SpeedButton Name="__speedButton1" />
  <VPanel Name="Panel1" />
  <TextEdit Name="BillType" />
  <SpeedButton Name="__speedButton2" />
  <CheckBox Name="chkSelectAll" />
  <CMXWGrid Name="BillTypeGrid">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <VPanel Name="Panel2" />
  <CMXWGrid Name="BillNumberGrid">
    <TextColumn DataField="name" />
  </CMXWGrid>
  <Button Name="__button1" />
  <Button Name="__button2" />
  <CloseButton Name="btnCancel" />
</Form>
