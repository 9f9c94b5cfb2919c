<?xml version="1.0" encoding="utf-8"?>
<!-- 期初委外加工材料结存表 (IndustryTradeClient.StockManage.Report.IniSubcontractMaterialBalanceForm / IniSubcontractMaterialBalanceAction; opened by IniSubcontractMaterialBalanceMenu; the service gives queryParams, IsShowDetail, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <HiddenField Name="IsShowDetail" Value="${IsShowDetail}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <TreeView Name="tvParRec" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
