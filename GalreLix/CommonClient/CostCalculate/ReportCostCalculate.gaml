<?xml version="1.0" encoding="utf-8"?>
<!-- 报表成本计算 (CommonClient.CostCalculate.ReportCostCalculateForm / ReportCostCalculateAction) -->
<Form>
  <Label Name="lblHint" />
  <ProgressBar Name="pbPtype" />
  <Label Name="lblPercent" />
</Form>
