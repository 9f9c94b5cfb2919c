<?xml version="1.0" encoding="utf-8"?>
<!-- 应收账款往来明细表 (IndustryTradeClient.CAManage.Report.CTypeComeAndGoDetailForm / CTypeComeAndGoDetailAction; the report service gives queryParams, IsGM and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <HiddenField Name="IsGM" Value="${IsGM}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <Label Name="lblname" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
