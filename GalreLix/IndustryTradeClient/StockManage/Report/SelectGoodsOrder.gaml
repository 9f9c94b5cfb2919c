<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.Report.SelectGoodsOrderForm / SelectGoodsOrderAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
</Form>
