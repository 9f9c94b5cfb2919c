<?xml version="1.0" encoding="utf-8"?>
<!-- 航天金穗数据导出 (IndustryTradeClient.SysMaintainManage.BusinessManage.ExportToJSForm / ExportToJSAction; opened by ExportToJSMenu; the service gives queryParams) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolButton Name="BtnCostCaculate" />
  <CMXWGrid Name="grid" />
  <CMToolPrintButton Name="btnPrint" />
</Form>
