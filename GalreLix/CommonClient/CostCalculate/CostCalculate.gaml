<?xml version="1.0" encoding="utf-8"?>
<!-- 成本计算 (CommonClient.CostCalculate.CostCalculateForm / CostCalculateAction) -->
<Form>
  <Image Name="imgIcon" />
  <VPanel Name="pnlMain" />
  <CheckBox Name="chkDisplay" />
  <VPanel Name="pnlSelectPtype" />
  <RadioButton Name="rbAllPtype" />
  <RadioButton Name="rbSelectPtype" />
  <XWSelectorEdit Name="edtPtype" />
  <CMXWGrid Name="grdPtype">
    <SelectorColumn Name="__卍grdPtype卍selectorColumn1" DataField="pusercode" />
    <SelectorColumn Name="__卍grdPtype卍selectorColumn2" DataField="pfullname" />
  </CMXWGrid>
  <VPanel Name="pnlCalcCost" />
  <ProgressBar Name="pbPtype" />
  <Label Name="lblPercent" />
  <MemoEdit Name="mmoPtype" />
  <Button Name="btnBack" />
  <Button Name="btnNext" />
  <Button Name="btnClose" />
</Form>
