<?xml version="1.0" encoding="utf-8"?>
<!-- 应付账龄分析 (IndustryTradeClient.CAManage.Report.AcountAnalysisQueryForm / AcountAnalysisQueryAction; opened by PayAccYearAnalysisMenu, AccountYearAnalysisMenu; the service gives btypeidlist) -->
<Form>
  <HiddenField Name="returnvalue" />
  <HiddenField Name="btypeidlist" Value="${btypeidlist}" />
  <DateEdit Name="date" />
  <XWSelectorEdit Name="edtarea" />
  <CMXWGrid Name="griddate">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
  <CMXWGrid Name="griddanwei">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <Button Name="btnSelectAll" />
  <Button Name="btnClearAll" />
  <Button Name="btnOK" />
  <Button Name="btnClose" />
</Form>
