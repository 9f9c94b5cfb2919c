<?xml version="1.0" encoding="utf-8"?>
<!-- 品牌销售汇总表 (IndustryTradeClient.SaleManage.Report.HTypeSaleArrangeMentPostForm / HTypeSaleArrangeMentPostAction; opened by BrandSaleArrangeMentPostMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
