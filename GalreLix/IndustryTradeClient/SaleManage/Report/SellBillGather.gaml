<?xml version="1.0" encoding="utf-8"?>
<!-- 销售开票汇总表 (IndustryTradeClient.SaleManage.Report.SellBillGatherForm / SellBillGatherAction; the report service gives queryParams, Title and dataSource) -->
<Form Title="${Title}">
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <DropDownEdit Name="ddlSelection" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <PopupMenu Name="menu_grid" />
</Form>
