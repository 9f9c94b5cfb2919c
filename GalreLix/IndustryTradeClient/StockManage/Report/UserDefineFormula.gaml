<?xml version="1.0" encoding="utf-8"?>
<!-- 用户自定义计算公式 (IndustryTradeClient.StockManage.Report.UserDefineFormulaForm / UserDefineFormulaAction; opened by its own page; the service gives queryParams) -->
<Form>
  <HiddenField Name="retFormula" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <ListBox Name="listBox" />
  <MemoEdit Name="FEdit" />
  <Button Name="btnAdd" />
  <Button Name="btnSubstract" />
  <Button Name="btnClear" />
  <Button Name="btnFormulaCheck" />
  <Button Name="btnOK" />
  <Button Name="btnCencel" />
</Form>
