<?xml version="1.0" encoding="utf-8"?>
<!-- 客户流水账 (IndustryTradeClient.ReportManage.Report.CTypeWaterAcountForm / CTypeWaterAcountAction; opened by CtypeWaterAccountMenu; the service gives dataSource) -->
<Form>
  <DropDownEdit Name="ddlTypes" />
  <CheckBox Name="ckShowRed" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
