<?xml version="1.0" encoding="utf-8"?>
<!-- 地区销售报表 (IndustryTradeClient.SaleManage.Report.AreaSaleStatusQueryForm / AreaSaleStatusQueryAction; opened by AreaAreaSaleStatusQueryMenu; the service gives queryParams, dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="rtypeid" />
    <TextColumn DataField="bctypeid" />
  </CMXWGrid>
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <CMToolButton Name="btnQueryCond" />
  <DropDownEdit Name="ddlselection" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
