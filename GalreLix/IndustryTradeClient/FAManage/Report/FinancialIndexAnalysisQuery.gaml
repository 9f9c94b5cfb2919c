<?xml version="1.0" encoding="utf-8"?>
<!-- 财务指标分析 (IndustryTradeClient.FAManage.Report.FinancialIndexAnalysisQueryForm / FinancialIndexAnalysisQueryAction; opened by FinancialIndexAnalysisMenu) -->
<Form>
  <DropDownEdit Name="edtSetCondition" />
  <DropDownEdit Name="edtSetValue" />
  <Label Name="lbShowNote" />
  <Button Name="btnSet" />
  <Button Name="btnOk" />
</Form>
