<?xml version="1.0" encoding="utf-8"?>
<!-- 部门流水账 (IndustryTradeClient.ReportManage.Report.DTypeWaterAcountForm / DTypeWaterAcountAction; opened by DtypeWaterAccountMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnView" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <DropDownEdit Name="ddlTypes" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CheckBox Name="ckShowRed" />
</Form>
