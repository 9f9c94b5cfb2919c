<?xml version="1.0" encoding="utf-8"?>
<!-- 货品历史业务价格 (CommonClient.Selector.HistoryPriceForm / HistoryPriceAction; opened by its own page; the service gives dataSource) -->
<Form>
  <Label Name="lblCondition" />
  <CheckBox Name="chkChenckName" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnGetPrice" />
  <Button Name="btnClose" />
</Form>
