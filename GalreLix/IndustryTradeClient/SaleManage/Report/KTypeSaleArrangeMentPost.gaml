<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库销售汇总表 (IndustryTradeClient.SaleManage.Report.KTypeSaleArrangeMentPostForm / KTypeSaleArrangeMentPostAction; the sale menu opens it, the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnPrice" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolButton Name="btnQueryByPType" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="ckbShowAllType" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn DataField="maolirate" Caption="毛利占比" />
    <XWNumberColumn DataField="salerate" Caption="销售占比" />
  </CMXWGrid>
</Form>
