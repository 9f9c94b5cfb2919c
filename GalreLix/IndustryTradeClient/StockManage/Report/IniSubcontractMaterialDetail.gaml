<?xml version="1.0" encoding="utf-8"?>
<!-- 期初委外加工材料明细表 (IndustryTradeClient.StockManage.Report.IniSubcontractMaterialDetailForm / IniSubcontractMaterialDetailAction; opened by IniSubcontractMaterialDetailMenu, IniSubcontractMaterialBalanceAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
