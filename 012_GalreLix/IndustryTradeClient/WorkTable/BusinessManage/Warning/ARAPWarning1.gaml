<?xml version="1.0" encoding="utf-8"?>
<!-- 表单窗口 (IndustryTradeClient.WorkTable.BusinessManage.Warning.ARAPWarning1Form / ARAPWarning1Action; opened by WarningInfoAction, uses; the service gives queryParams, dataSource) -->
<Form>
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
