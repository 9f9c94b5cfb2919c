<?xml version="1.0" encoding="utf-8"?>
<!-- 报价单历史报价查询Action (IndustryTradeClient.SaleManage.BusinessManage.HistoryQuoteQueryForm / HistoryQuoteQueryAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CheckBox Name="__checkBox1" />
  <CMXWGrid Name="mainGrid" PagerDataSource="${dataSource}" />
</Form>
