<?xml version="1.0" encoding="utf-8"?>
<!-- 利润表结构分析 (IndustryTradeClient.FAManage.Analysis.AnalysebyCondForm / AnalysebyCondAction; opened by AnalysebyProfitMenu, AnalysebyAssMenu) -->
<Form>
  <DropDownEdit Name="cbbAnalyseItem" />
  <DropDownEdit Name="cbbAnalyseValue" />
  <Label Name="lblHint" />
  <RadioButton Name="rbYearInit" />
  <RadioButton Name="rbLastPeriod" />
  <RadioButton Name="rbEitherPeriod" />
  <DropDownEdit Name="cbbContrast" />
  <Button Name="__button1" />
  <OkButton Name="__okButton1" />
</Form>
