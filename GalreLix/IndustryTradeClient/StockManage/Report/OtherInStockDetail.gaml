<?xml version="1.0" encoding="utf-8"?>
<!-- 其他出入库明细表 (IndustryTradeClient.StockManage.Report.OtherInStockDetailForm / OtherInStockDetailAction; OtherInStockAction opens it, the report service gives queryParams and dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnView" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
  <PopupMenu Name="menu_grid" />
</Form>
