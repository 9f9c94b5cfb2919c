<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SaleManage.Report.EmployeeGatheringDetailForm / EmployeeGatheringDetailAction; opened by EmployeeHarvestAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
