<?xml version="1.0" encoding="utf-8"?>
<!-- 开票明细 (IndustryTradeClient.ReportManage.Report.BillDetailQueryForm / BillDetailQueryAction; opened by BillCircsQueryAction) -->
<Form Title="开票明细">
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btn" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
