<?xml version="1.0" encoding="utf-8"?>
<!-- 部门工资结构分析 (IndustryTradeClient.WAManage.Report.GZDepartmentPayStructForm / GZDepartmentPayStructAction; opened by GZDepartmentPayStructMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
