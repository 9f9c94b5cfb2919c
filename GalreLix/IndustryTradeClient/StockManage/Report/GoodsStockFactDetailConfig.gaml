<?xml version="1.0" encoding="utf-8"?>
<!-- 实存账单据配置 (IndustryTradeClient.StockManage.Report.GoodsStockFactDetailConfigForm / GoodsStockFactDetailConfigAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="grid" />
  <Button Name="btnOK" />
</Form>
