<?xml version="1.0" encoding="utf-8"?>
<!-- 部门各月工资构成分析 (IndustryTradeClient.WAManage.Report.GZDepartmentMonthPayStructForm / GZDepartmentMonthPayStructAction; opened by GZDepartmentMonthPayStructMenu; the service gives queryParams, dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <CMToolButton Name="btnQueryCond" />
  <DropDownEdit Name="ddlselection" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
