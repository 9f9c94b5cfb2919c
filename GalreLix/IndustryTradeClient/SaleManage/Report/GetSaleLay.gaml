<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库销售分布表 (IndustryTradeClient.SaleManage.Report.GetSaleLayForm / GetSaleLayAction; opened by GroupAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnMyQuery" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="ckbShowAllType" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <DropDownEdit Name="ddlselection" />
</Form>
