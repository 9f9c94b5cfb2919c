<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商送检明细表 (IndustryTradeClient.BuyManage.Report.LetInspectionDetailForm / LetInspectionDetailAction; opened by LetInspectionDetail; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="title" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
