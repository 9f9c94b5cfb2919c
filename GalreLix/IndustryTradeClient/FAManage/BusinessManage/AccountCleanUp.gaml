<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证整理 (IndustryTradeClient.FAManage.BusinessManage.AccountCleanUpForm / AccountCleanUpAction; opened by AccountCleanUpMenu; the service gives dataSource) -->
<Form>
  <CMToolButton Name="btnSelectAll" />
  <CMToolButton Name="btnSelectNone" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnClose" />
  <CheckBox Name="ckIsAllPeriod" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
