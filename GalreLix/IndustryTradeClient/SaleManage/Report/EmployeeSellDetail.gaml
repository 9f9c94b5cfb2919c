<?xml version="1.0" encoding="utf-8"?>
<!-- 职员销售明细账 (IndustryTradeClient.SaleManage.Report.EmployeeSellDetailForm / EmployeeSellDetailAction; EmployeeHarvestAction opens it, the report service gives queryParams, FormCaption and dataSource) -->
<Form Title="${FormCaption}">
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnView" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" Text="${FormCaption}" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
