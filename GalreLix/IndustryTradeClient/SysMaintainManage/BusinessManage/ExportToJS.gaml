<?xml version="1.0" encoding="utf-8"?>
<!-- 航天金穗数据导出 (IndustryTradeClient.SysMaintainManage.BusinessManage.ExportToJSForm / ExportToJSAction; opened by ExportToJSMenu) -->
<Form>
  <CMXWGrid Name="grid" />
</Form>
