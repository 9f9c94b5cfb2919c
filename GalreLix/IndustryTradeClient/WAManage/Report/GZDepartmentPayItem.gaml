<?xml version="1.0" encoding="utf-8"?>
<!-- 部门工资项目分析 (IndustryTradeClient.WAManage.Report.GZDepartmentPayItemForm / GZDepartmentPayItemAction; opened by GZDepartmentPayItemMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblYear" />
  <XWSelectorEdit Name="txtDType" />
  <Label Name="lblPeopleCount" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
