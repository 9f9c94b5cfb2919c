<?xml version="1.0" encoding="utf-8"?>
<!-- 检验结果转单 (IndustryTradeClient.BuyManage.Bills.QualityTestTranForm / QualityTestTranAction; opened by QualityTestTranMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnFresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnBillBuy" />
  <CMToolButton Name="btnBillInStock" />
  <CMToolButton Name="btnRejectNotice" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
