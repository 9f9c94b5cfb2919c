<?xml version="1.0" encoding="utf-8"?>
<!-- 客户价格分析 (IndustryTradeClient.SaleManage.Report.BTypePriceAnalyseForm / BTypePriceAnalyseAction; opened by CtypeSaleAnalyseShowMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn />
  </CMXWGrid>
</Form>
