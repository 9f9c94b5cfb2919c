<?xml version="1.0" encoding="utf-8"?>
<!-- 地区销售报表 (IndustryTradeClient.SaleManage.Report.AreaSaleStatusQueryForm / AreaSaleStatusQueryAction; opened by AreaAreaSaleStatusQueryMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="rtypeid" />
    <TextColumn DataField="bctypeid" />
  </CMXWGrid>
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
