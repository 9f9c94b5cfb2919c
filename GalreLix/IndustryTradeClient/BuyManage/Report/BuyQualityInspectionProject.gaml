<?xml version="1.0" encoding="utf-8"?>
<!-- 采购按项目检验明细表 (IndustryTradeClient.BuyManage.Report.BuyQualityInspectionProjectForm / BuyQualityInspectionProjectAction; opened by BuyQualityInspectionProject; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
