<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.OAMessage.NoReadMessageQueryForm / NoReadMessageQueryAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="__cMToolButton2" />
  <CMToolButton Name="__cMToolButton3" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
