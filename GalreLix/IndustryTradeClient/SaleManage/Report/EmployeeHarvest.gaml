<?xml version="1.0" encoding="utf-8"?>
<!-- 职员业绩统计表 (IndustryTradeClient.SaleManage.Report.EmployeeHarvestForm / EmployeeHarvestAction; opened by EmployeeHarvestMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnSellView" />
  <CMToolButton Name="btnGatheringView" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="chkSearchMode" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <DropDownEdit Name="ddlselection" />
</Form>
