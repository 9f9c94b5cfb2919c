<?xml version="1.0" encoding="utf-8"?>
<!-- 草稿查询 (IndustryTradeClient.ReportManage.Report.DraftQueryForm / DraftQueryAction; opened by DraftQueryMenu) -->
<Form Title="草稿查询">
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnSettle" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CheckBox Name="chkUpdateDate" IsChecked="${UpdateDate}" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
