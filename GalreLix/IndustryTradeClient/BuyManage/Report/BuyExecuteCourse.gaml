<?xml version="1.0" encoding="utf-8"?>
<!-- 采购订单执行明细表 (IndustryTradeClient.BuyManage.Report.BuyExecuteCourseForm / BuyExecuteCourseAction; BuyVchOrderStatBillDetailAction opens it, the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnView" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
