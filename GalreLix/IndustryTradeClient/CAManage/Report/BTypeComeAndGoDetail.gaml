<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.CAManage.Report.BTypeComeAndGoDetailForm / BTypeComeAndGoDetailAction; opened by its own page; the service gives queryParams, IsGM, dataSource) -->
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
