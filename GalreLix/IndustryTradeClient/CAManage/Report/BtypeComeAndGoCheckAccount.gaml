<?xml version="1.0" encoding="utf-8"?>
<!-- 单位往来对帐 (IndustryTradeClient.CAManage.Report.BtypeComeAndGoCheckAccountForm / BtypeComeAndGoCheckAccountAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
