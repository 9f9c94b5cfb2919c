<?xml version="1.0" encoding="utf-8"?>
<!-- 部门各月工资构成分析 (IndustryTradeClient.WAManage.Report.GZDepartmentMonthPayStructForm / GZDepartmentMonthPayStructAction; opened by GZDepartmentMonthPayStructMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
