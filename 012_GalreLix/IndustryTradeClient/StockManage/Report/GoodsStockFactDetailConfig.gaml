<?xml version="1.0" encoding="utf-8"?>
<!-- 实存账单据配置 (IndustryTradeClient.StockManage.Report.GoodsStockFactDetailConfigForm / GoodsStockFactDetailConfigAction; opened by GoodsStockFactDetailConfigAction) -->
<Form>
  <CMXWGrid Name="grid" />
  <Button Name="btnOK" />
</Form>
