<?xml version="1.0" encoding="utf-8"?>
<!-- 采购拒检单服务客户端代理 (IndustryTradeClient.BuyManage.Report.BuyRejectNoticeForm / BuyRejectNoticeAction; opened by its own page) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnDel" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <DateEdit Name="edtBillDate" />
  <TextEdit Name="edtBillNumber" />
  <XWSelectorEdit Name="edtBType" />
  <XWSelectorEdit Name="edtEType" />
  <XWSelectorEdit Name="edtDType" />
  <XWSelectorEdit Name="edtSummary" />
  <CMXWGrid Name="MainGrid">
    <TextColumn DataField="qty" />
  </CMXWGrid>
</Form>
