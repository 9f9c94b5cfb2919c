<?xml version="1.0" encoding="utf-8"?>
<!-- 序列号进销存流向配置单据类型 (IndustryTradeClient.StockManage.Report.SerialNumRoamConfigForm / SerialNumRoamConfigAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="grid" />
  <Button Name="btnOK" />
</Form>
