<?xml version="1.0" encoding="utf-8"?>
<!-- 单据查找 (IndustryTradeClient.ReportManage.Report.QryDraftDlyForm / QryDraftDlyAction; opened by QryDraftDlyMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolPrintButton Name="btnPrintAll" />
  <CMReportAction Name="printActionAll" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnView" />
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <DropDownEdit Name="ddlTypes" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMXWGrid Name="MainGrid" />
</Form>
