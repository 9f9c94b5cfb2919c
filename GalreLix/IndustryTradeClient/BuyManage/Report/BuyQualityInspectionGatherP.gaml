<?xml version="1.0" encoding="utf-8"?>
<!-- 存货采购检验汇总表 (IndustryTradeClient.BuyManage.Report.BuyQualityInspectionGatherPForm / BuyQualityInspectionGatherPAction; opened by BuyQualityInspectionGatherBaseP; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetail" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="title" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
