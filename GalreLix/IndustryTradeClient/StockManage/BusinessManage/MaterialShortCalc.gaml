<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.BusinessManage.MaterialShortCalcForm / MaterialShortCalcAction; opened by its own page) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnCalc" />
  <CMToolButton Name="btnExit" />
  <NumberEdit Name="lblQty" />
  <XWSelectorEdit Name="edtPtype" />
  <DropDownEdit Name="cmbTemplate" />
  <CMXWGrid Name="grid" />
</Form>
