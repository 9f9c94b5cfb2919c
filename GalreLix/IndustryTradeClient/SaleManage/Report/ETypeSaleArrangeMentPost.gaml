<?xml version="1.0" encoding="utf-8"?>
<!-- 职员销售汇总表 (IndustryTradeClient.SaleManage.Report.ETypeSaleArrangeMentPostForm / ETypeSaleArrangeMentPostAction; opened by EtypeSaleArrangeMentPostMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
