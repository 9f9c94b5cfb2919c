<?xml version="1.0" encoding="utf-8"?>
<!-- 客户往来对帐单行为 (IndustryTradeClient.CAManage.Report.CtypeComeAndGoCheckAccountForm / CtypeComeAndGoCheckAccountAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
