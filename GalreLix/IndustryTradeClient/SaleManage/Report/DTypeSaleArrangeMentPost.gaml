<?xml version="1.0" encoding="utf-8"?>
<!-- 部门销售汇总表 (IndustryTradeClient.SaleManage.Report.DTypeSaleArrangeMentPostForm / DTypeSaleArrangeMentPostAction; opened by DtypeSaleArrangeMentPostMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
