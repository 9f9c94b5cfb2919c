<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库流水账 (IndustryTradeClient.ReportManage.Report.KTypeWaterAcountForm / KTypeWaterAcountAction; opened by KtypeWaterAccountMenu; the service gives dataSource) -->
<Form>
  <DropDownEdit Name="ddlTypes" />
  <CheckBox Name="ckShowRed" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
