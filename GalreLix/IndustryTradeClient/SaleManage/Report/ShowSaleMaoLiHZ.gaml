<?xml version="1.0" encoding="utf-8"?>
<!-- 销售毛利汇总表 (IndustryTradeClient.SaleManage.Report.ShowSaleMaoLihzForm / ShowSaleMaoLihzAction; opened by ShowSaleMaoLiHZMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn />
  </CMXWGrid>
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
