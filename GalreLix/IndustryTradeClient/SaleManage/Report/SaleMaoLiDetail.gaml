<?xml version="1.0" encoding="utf-8"?>
<!-- 销售毛利明细表 (IndustryTradeClient.SaleManage.Report.SaleMaoLIDetailForm / SaleMaoLIDetailAction; opened by SaleMaoLiDetailMenu, ShowSaleMaoLihzAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
