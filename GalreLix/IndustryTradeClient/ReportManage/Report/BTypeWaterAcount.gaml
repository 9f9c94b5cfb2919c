<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商流水账 (IndustryTradeClient.ReportManage.Report.BTypeWaterAcountForm / BTypeWaterAcountAction; opened by BtypeWaterAccountMenu; the service gives dataSource) -->
<Form>
  <DropDownEdit Name="ddlTypes" />
  <CheckBox Name="ckShowRed" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
