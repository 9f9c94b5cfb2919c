<?xml version="1.0" encoding="utf-8"?>
<!-- 采购检验明细表 (IndustryTradeClient.BuyManage.Report.BuyQualityInspectionDetailForm / BuyQualityInspectionDetailAction; opened by BuyQualityInspectionDetail, BuyQualityInspectionGatherPAction, BuyQualityInspectionGatherBAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="cheked" />
  </CMXWGrid>
</Form>
