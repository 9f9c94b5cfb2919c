<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.FinancialIndexAnalysisSettingForm / FinancialIndexAnalysisSettingAction; opened by its own page) -->
<Form>
  <TextEdit Name="edtAssetPath" />
  <Button Name="edtAssetPathButton" />
  <TextEdit Name="edtAssetCell" />
  <TextEdit Name="edtLendCell" />
  <TextEdit Name="edtPtypeCell" />
  <TextEdit Name="edtDebitCell" />
  <TextEdit Name="edtGainPath" />
  <Button Name="edtGainPathButton" />
  <TextEdit Name="edtGetCell" />
  <TextEdit Name="edtCostCell" />
  <TextEdit Name="edtPureProfitCell" />
  <Button Name="edtSave" />
</Form>
