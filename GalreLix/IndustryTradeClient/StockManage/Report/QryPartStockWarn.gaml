<?xml version="1.0" encoding="utf-8"?>
<!-- 库存分仓报警 (IndustryTradeClient.StockManage.Report.QryPartStocksWarnForm / QryPartStocksWarnAction; opened by QryPartStocksWarnMenu; the service gives period, LogOnDate, queryParams, dataSource) -->
<Form>
  <HiddenField Name="period" Value="${period}" />
  <HiddenField Name="userid" />
  <HiddenField Name="LogOnDate" Value="${LogOnDate}" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnSetWarn" />
  <CMToolButton Name="btnEdit" />
  <CMToolButton Name="btnToDraft" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <Label Name="lblRemark" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
</Form>
