<?xml version="1.0" encoding="utf-8"?>
<!-- 存货销售汇总表 (IndustryTradeClient.SaleManage.Report.PTypeSaleArrangeMentPostForm / PTypeSaleArrangeMentPostAction; the sale menu opens it, the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnPrice" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnPGiveGather" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="ckbShowAllType" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn DataField="rate" Caption="毛利率" />
    <XWNumberColumn DataField="backpercent" Caption="退货率" />
    <XWNumberColumn DataField="maolirate" Caption="毛利占比" />
    <XWNumberColumn DataField="salerate" Caption="销售占比" />
  </CMXWGrid>
</Form>
