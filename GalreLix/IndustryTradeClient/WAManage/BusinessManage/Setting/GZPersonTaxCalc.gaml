<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WAManage.BusinessManage.Setting.GZPersonTaxCalcForm / GZPersonTaxCalcAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="lbTitle" />
  <NumberEdit Name="txtBasePoint" />
  <TreeView Name="tvTaxGroup" />
  <CMXWGrid Name="grid">
    <TextColumn Name="textColumn1" />
    <TextColumn Name="textColumn2" />
    <NumberColumn Name="numberColumn1" />
    <TextColumn DataField="max" />
  </CMXWGrid>
  <Button Name="btnAdd" />
  <Button Name="btnModify" />
  <Button Name="btnDelete" />
  <TextEdit Name="txtMoney" />
  <Button Name="btnOK" />
  <Button Name="btnSave" />
</Form>
