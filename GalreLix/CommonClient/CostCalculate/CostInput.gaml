<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CostCalculate.CostInputForm / CostInputAction -->
<Form>
  <XWGrid Name="MainGrid" />
  <HiddenField Name="ReturnData" />
  <Button Name="btnReCalc" />
  <Button Name="btnClose" />
</Form>
