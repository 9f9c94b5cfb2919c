<?xml version="1.0" encoding="utf-8"?>
<!-- 业务单据导出 (IndustryTradeClient.SysMaintainManage.BusinessManage.ExportBillDataForm / ExportBillDataAction; opened by ExportBillDataMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="btnExport" />
  <CMToolButton Name="__cMToolButton2" />
  <CMToolButton Name="__cMToolButton3" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
