<?xml version="1.0" encoding="utf-8"?>
<!-- 佣金成本明细表 (IndustryTradeClient.SaleManage.Report.Commission.CommissionCostDetialForm / CommissionCostDetialAction; the commission cost detail menu opens it, the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
