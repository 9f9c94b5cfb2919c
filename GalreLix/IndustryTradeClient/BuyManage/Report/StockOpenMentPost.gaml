<?xml version="1.0" encoding="utf-8"?>
<!-- 采购开票付款分析 (IndustryTradeClient.BuyManage.Report.StockOpenMentPostForm / StockOpenMentPostAction; CMStockOpenMentPostMenu opens it, the report service gives queryParams, Title and dataSource) -->
<Form Title="${Title}">
  <HiddenField Name="hf" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnPreLevel" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnListView" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbltitle" Text="${Title}" />
  <DropDownEdit Name="ddlSelection" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="number" Caption="单据编号" />
  </CMXWGrid>
</Form>
