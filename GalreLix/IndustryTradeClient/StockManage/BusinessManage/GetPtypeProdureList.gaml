<?xml version="1.0" encoding="utf-8"?>
<!-- 生产模板显示页面 (IndustryTradeClient.StockManage.BusinessManage.GetPtypeProdureListForm / GetPtypeProdureListAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMToolButton Name="btnSelected" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnCalc" />
  <CMToolButton Name="btnMaterialShortCalc" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnClose" />
  <DropDownEdit Name="cmbType" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
