<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.VoucherLoadBillListForm / VoucherLoadBillListAction; opened by its own page) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnView" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
</Form>
