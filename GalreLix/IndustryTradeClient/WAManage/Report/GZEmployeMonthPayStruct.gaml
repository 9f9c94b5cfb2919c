<?xml version="1.0" encoding="utf-8"?>
<!-- 员工各月工资构成分析 (IndustryTradeClient.WAManage.Report.GZEmployeMonthPayStructForm / GZEmployeMonthPayStructAction; opened by GZEmployeMonthPayStructMenu, GZDepartmentMonthPayStructAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
