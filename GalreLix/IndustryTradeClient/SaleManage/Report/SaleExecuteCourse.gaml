<?xml version="1.0" encoding="utf-8"?>
<!-- 销售跟踪执行表 (IndustryTradeClient.SaleManage.Report.SaleExecuteCourseForm / SaleExecuteCourseAction; opened by VchOrderStatBillDetailAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
