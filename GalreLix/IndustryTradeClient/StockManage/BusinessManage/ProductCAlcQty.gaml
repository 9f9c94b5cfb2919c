<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.BusinessManage.ProductCAlcQtyForm / ProductCAlcQtyAction; opened by its own page) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnCalc" />
  <CMToolButton Name="btnExit" />
  <XWSelectorEdit Name="edtPtype" />
  <DropDownEdit Name="cmbTemplate" />
  <NumberEdit Name="lblQty" />
  <CMXWGrid Name="grid" />
</Form>
