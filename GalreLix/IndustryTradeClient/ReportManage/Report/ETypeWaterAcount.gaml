<?xml version="1.0" encoding="utf-8"?>
<!-- 职员流水账 (IndustryTradeClient.ReportManage.Report.ETypeWaterAcountForm / ETypeWaterAcountAction; opened by EmployeeWaterAccountMenu; the service gives dataSource) -->
<Form>
  <DropDownEdit Name="ddlTypes" />
  <CheckBox Name="ckShowRed" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
